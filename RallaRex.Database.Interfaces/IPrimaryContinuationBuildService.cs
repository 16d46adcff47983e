/*
 * Defines a call that takes an area name, a serial number and a part number and returns a
 * BuildDirection. It runs inside the supplied transaction and comes paired with the
 * StoredProcedureResult.
 */
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.Interfaces
{
    public interface IPrimaryContinuationBuildService
    {
        Task<System.Tuple<StoredProcedureResult, BuildDirection>> Execute(string areaName, string serialNumber, string partNumber, InnerTransaction transaction);
    }
}
