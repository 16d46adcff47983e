/*
 * Declares one asynchronous call that passes NumericLimitData for an area, cycle and part type
 * within an InnerTransaction, returning a StoredProcedureResult.
 */
#region

using System.Collections.Generic;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface INumericLimitDataService
    {
        Task<StoredProcedureResult> Execute(short areaId, int cycleId, short partTypeId, IEnumerable<NumericLimitData> data, InnerTransaction transaction);
    }
}
