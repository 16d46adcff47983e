using System.Threading.Tasks;

namespace RallaRex.Module.Authorization
{
    /// <summary>
    ///     A Module-dependent service that provides authorization services.
    ///     This service will query the Core.AppCfg table for the Authorization password.
    /// </summary>
    public interface IAuthorizationService
    {
        /// <summary>
        /// Authorize a user.
        /// </summary>
        Task<bool> Authorize();
    }
}
