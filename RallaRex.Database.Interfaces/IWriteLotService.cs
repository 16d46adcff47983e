/*
 * Defines a write of a lot number for a part number in a named area inside a transaction. It
 * returns the StoredProcedureResult.
 */
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.Interfaces
{
    public interface IWriteLotService
    {
        Task<StoredProcedureResult> Execute(string areaName, string partNumber, string lotNumber, InnerTransaction transaction);
    }
}
