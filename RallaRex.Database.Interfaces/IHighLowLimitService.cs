/*
 * Declares one asynchronous lookup of HighLowLimit rows for an area and a part type within an
 * InnerTransaction. The route id is nullable, and the rows come back paired with a
 * StoredProcedureResult.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Database.Interfaces.Model.GetBuild;
using RallaRex.Interfaces.Models;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IHighLowLimitService
    {
        Task<Tuple<StoredProcedureResult, IEnumerable<HighLowLimit>>> Execute(short areaId, short partTypeId, short? routeId, InnerTransaction transaction);
    }
}
