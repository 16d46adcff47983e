/*
 * Declares one asynchronous call that passes NumericData for an area, cycle and part type within
 * an InnerTransaction and returns a StoredProcedureResult.
 */
#region

using System.Collections.Generic;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface INumericDataService
    {
        Task<StoredProcedureResult> Execute(short areaId, int cycleId, short partTypeId, IEnumerable<NumericData> data, InnerTransaction transaction);
    }
}
