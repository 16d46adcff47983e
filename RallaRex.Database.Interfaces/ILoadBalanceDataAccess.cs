/*
 * Declares one asynchronous lookup that maps a host name to a LoadBalanceEnum value.
 */
#region

using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Enums;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface ILoadBalanceDataAccess
    {
        Task<LoadBalanceEnum> Get(string hostName);
    }
}
