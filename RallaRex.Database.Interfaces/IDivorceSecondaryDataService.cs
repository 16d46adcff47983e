/*
 * Declares one asynchronous call that passes DivorceSecondaryData for a serial number id within an
 * InnerTransaction and returns a StoredProcedureResult.
 */
#region

using System.Collections.Generic;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IDivorceSecondaryDataService
    {
        Task<StoredProcedureResult> Execute(int serialNumberId, IEnumerable<DivorceSecondaryData> data, InnerTransaction transaction);
    }
}
