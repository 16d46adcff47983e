/*
 * Defines a rework strategy update for a part id, serial number id and route id inside the
 * caller's transaction. It returns the StoredProcedureResult.
 */
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.Interfaces
{
    public interface IUpdateReworkStrategyService
    {
        Task<StoredProcedureResult> Execute(int partId, int serialNumberId, short routeId, InnerTransaction transaction);
    }
}
