/*
 * Defines a repair-limit query for an area, serial number id and part type inside a transaction.
 * It answers with a bool paired with the StoredProcedureResult.
 */
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.Interfaces
{
    public interface IRepairLimitService
    {
        Task<System.Tuple<StoredProcedureResult, bool>> Execute(short areaId, int serialNumberId, short partTypeId, InnerTransaction transaction);
    }
}
