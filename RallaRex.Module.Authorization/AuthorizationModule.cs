/*
 * Registers the module's authorization and hashing services with the container and, once the
 * module is initialized, places the sign-in view in the shell region and the user-name and logout
 * views in the status-bar region.
 */
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;

namespace RallaRex.Module.Authorization
{
	public class AuthorizationModule : IModule
	{
        /// <inheritdoc />
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Registered as singletons, so every resolution shares one service instance.
            containerRegistry.RegisterSingleton<IAuthorizationService, AuthorizationService>();
            containerRegistry.RegisterSingleton<IHashingService, HashingService>();
        }

        /// <inheritdoc />
		public void OnInitialized(IContainerProvider containerProvider)
		{
            // The sign-in view sorts before the shell view, so the shell region shows it first.
            var regionManager = containerProvider.Resolve<IRegionManager>();
            regionManager.RegisterViewWithRegion("ShellRegion", typeof(Views.AuthorizationViewView));
            regionManager.RegisterViewWithRegion("StatusBarRegion", typeof(Views.UserStatusBarView));
            // Both status-bar views go into the same region; Prism keeps each registered view
            // type.
            regionManager.RegisterViewWithRegion("StatusBarRegion", typeof(Views.LogoutStatusBarView));
		}
	}
}
