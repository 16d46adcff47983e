/*
 * Declares one asynchronous call that passes MarrySecondaryData for a serial number id within an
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
    public interface IMarrySecondaryDataService
    {
        Task<StoredProcedureResult> Execute(int serialNumberId, IEnumerable<MarrySecondaryData> data, InnerTransaction transaction);
    }
}
