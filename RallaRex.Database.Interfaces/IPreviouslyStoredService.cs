/*
 * Defines two lookups of previously stored records inside a transaction. One is keyed by a part
 * id, the other by serial number and part number strings. Both return the StoredProcedureResult
 * paired with the rows.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model.GetBuild;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.Interfaces
{
    public interface IPreviouslyStoredService
    {
        Task<System.Tuple<StoredProcedureResult, IEnumerable<PreviouslyStored>>> Execute(int partId, InnerTransaction transaction);
        Task<System.Tuple<StoredProcedureResult, IEnumerable<PreviouslyStored>>> Execute(string serialNumber, string partNumber, InnerTransaction transaction);
    }
}
