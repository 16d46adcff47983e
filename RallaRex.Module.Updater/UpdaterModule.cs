/*
 * Prism module that registers the updater settings, the factory and the service as container
 * singletons. It then places the auto-updater status bar view into StatusBarRegion.
 */
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using RallaRex.Module.Updater.Views;

namespace RallaRex.Module.Updater
{
    public class UpdaterModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<IUpdaterSettingsService, UpdaterSettingsService>();
            containerRegistry.RegisterSingleton<IUpdateManagerFactory, UpdateManagerFactory>();
            // As a singleton, every view model that resolves IUpdaterService shares the same
            // checking, updating and applied state.
            containerRegistry.RegisterSingleton<IUpdaterService, UpdaterService>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            var regionManager = containerProvider.Resolve<IRegionManager>();
            regionManager.RegisterViewWithRegion("StatusBarRegion", typeof(AutoUpdaterStatusBarItemView));
        }
    }
}
