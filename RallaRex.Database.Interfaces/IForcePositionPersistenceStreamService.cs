/*
 * Declares one asynchronous call that takes a list of ForcePositionEntity items and returns a
 * boolean.
 */
#region

using System.Collections.Generic;
using System.Threading.Tasks;
using RallaRex.Interfaces.Models;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IForcePositionPersistenceStreamService
    {
        Task<bool> Execute(IEnumerable<ForcePositionEntity> list);
    }
}
