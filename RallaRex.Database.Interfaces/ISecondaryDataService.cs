/*
 * Defines a write of secondary data rows keyed by cycle id and part id inside a transaction. It
 * takes no area or part type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.Interfaces
{
    public interface ISecondaryDataService
    {
        Task<StoredProcedureResult> Execute(int cycleId, int partId, IEnumerable<SecondaryData> data, InnerTransaction transaction);
    }
}
