/*
 * Defines a call that takes an area name, serial and part numbers, and accept and reject flags. It
 * returns WriteData paired with the StoredProcedureResult, inside a transaction.
 */
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.Interfaces
{
    public interface IWriteDataService
    {
        Task<System.Tuple<StoredProcedureResult, WriteData>> Execute(string areaName, string serialNumber, string partNumber, bool acceptStatus, bool rejectStatus, InnerTransaction transaction);
    }
}
