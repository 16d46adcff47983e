/*
 * Defines a call that returns a BuildDirection with the StoredProcedureResult for an area. The
 * part is named by an identifier characteristic name and its value, inside a transaction.
 */
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.Interfaces
{
    public interface ISecondaryContinuationBuildService
    {
        Task<System.Tuple<StoredProcedureResult, BuildDirection>> Execute(string areaName, string identifierStdCharName, string identifierValue, InnerTransaction transaction);
    }
}
