/*
 * Declares one parameterless asynchronous call that returns a boolean.
 */
#region

using System.Threading.Tasks;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IHeartbeatDataAccess
    {
        Task<bool> Heartbeat();
    }
}
