/*
 * Defines an async read of routing overrides matching a string identifier and an async save of one
 * override.
 */
using RallaRex.Database.Interfaces.Model;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RallaRex.Database.Interfaces
{
    public interface IRoutingOverrideDataAccess
    {
        Task<IEnumerable<RoutingOverride>> GetTask(string identifier);
        Task SaveTask(RoutingOverride obj);
    }
}
