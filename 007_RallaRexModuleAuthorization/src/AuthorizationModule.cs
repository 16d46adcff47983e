using Prism.Ioc;
using Prism.Modularity;

namespace RallaRex.Module.Authorization
{
	public class AuthorizationModule : IModule
	{
        /// <inheritdoc />
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Both services are singletons, so every protected action shares one instance of each;
            // neither keeps per-call state.
            containerRegistry.RegisterSingleton<IAuthorizationService, AuthorizationService>();
            containerRegistry.RegisterSingleton<IHashingService, HashingService>();
        }

        /// <inheritdoc />
		public void OnInitialized(IContainerProvider containerProvider)
		{

		}
	}
}
