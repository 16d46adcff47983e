/*
 * Defines a read of target and tolerance limits for an area and part type, with a route id that
 * may be null, inside a transaction. It returns the result and the rows as one tuple.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model.GetBuild;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.Interfaces
{
    public interface ITargetToleranceLimitService
    {
        Task<System.Tuple<StoredProcedureResult, IEnumerable<TargetToleranceLimit>>> Execute(short areaId, short partTypeId, short? routeId, InnerTransaction transaction);
    }
}
