/*
 * Defines a write of a set of text data rows for an area, cycle and part type inside the caller's
 * transaction. It returns the StoredProcedureResult.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.Interfaces
{
    public interface ITextDataService
    {
        Task<StoredProcedureResult> Execute(short areaId, int cycleId, short partTypeId, IEnumerable<TextData> data, InnerTransaction transaction);
    }
}
