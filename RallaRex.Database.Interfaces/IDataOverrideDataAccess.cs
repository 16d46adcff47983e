/*
 * Declares reading DataOverride records by a string identifier and saving a single DataOverride
 * back, both asynchronously.
 */
#region

using System.Collections.Generic;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model.Quality;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IDataOverrideDataAccess
    {
        Task<IEnumerable<DataOverride>> GetTask(string identifier);
        Task SaveTask(DataOverride obj);
    }
}
