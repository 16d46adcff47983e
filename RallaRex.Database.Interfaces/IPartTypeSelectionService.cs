/*
 * Defines a lookup of part types matching a filter string inside a caller-supplied transaction. It
 * returns the StoredProcedureResult and the rows together in one tuple.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Interfaces.Models;

namespace RallaRex.Database.Interfaces
{
    public interface IPartTypeSelectionService
    {
        Task<System.Tuple<StoredProcedureResult, IEnumerable<PartType>>> Execute(string partFilter, InnerTransaction transaction);
    }
}
