/*
 * Declares one asynchronous call that returns a string for a cycle id.
 */
#region

using System.Threading.Tasks;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IJsonDataAccess
    {
        Task<string> GetAsync(int cycleId);
    }
}
