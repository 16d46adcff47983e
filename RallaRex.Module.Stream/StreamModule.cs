/*
 * Prism module that wires the stream screens into the application. It registers three stream
 * services as container singletons and registers seven views for navigation. On initialization it
 * resolves the services and adds a menu entry for each of the seven screens. The ModuleDependency
 * attribute makes Prism load ConnectionModule before this one.
 */
using Prism.Ioc;
using Prism.Modularity;
using RallaRex.Interfaces.Models;
using RallaRex.Interfaces;
using RallaRex.Module.Stream.Services;
using RallaRex.Module.Stream.ViewModels;
using RallaRex.Module.Stream.Views;
using RallaRex.View.Infrastructure;
using RallaRex.View.Interfaces;

namespace RallaRex.Module.Stream
{
    [ModuleDependency("ConnectionModule")]
    public class StreamModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Singleton registration means every consumer of a given IStreamService<T> shares one
            // instance.
            containerRegistry.RegisterSingleton<IStreamService<DataChangedEntity>, DataChangedStreamService>();
            containerRegistry.RegisterSingleton<IStreamService<FisWriteEntity>, FisWriteStreamService>();
            containerRegistry.RegisterSingleton<IStreamService<ForcePositionEntity>, ForcePositionStreamService>();

            containerRegistry.RegisterForNavigation<AndonStreamView>();
            containerRegistry.RegisterForNavigation<CycleStreamView>();
            containerRegistry.RegisterForNavigation<DataChangedStreamView>();
            containerRegistry.RegisterForNavigation<DashboardView>();
            containerRegistry.RegisterForNavigation<FactoryInformationStreamView>();
            containerRegistry.RegisterForNavigation<ForcePositionStreamView>();
            containerRegistry.RegisterForNavigation<ModeStreamView>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Resolving here makes the container build each singleton service during module
            // initialization instead of on first use by a screen.
            var fisWriteStreamService = containerProvider.Resolve<IStreamService<FisWriteEntity>>();
            var forcePositionStreamService = containerProvider.Resolve<IStreamService<ForcePositionEntity>>();
            var dataChangedStreamService = containerProvider.Resolve<IStreamService<DataChangedEntity>>();

            var menuService = containerProvider.Resolve<IMenuService>();
            // Screens are added by view model type under a dot-separated menu path, with the same
            // second argument for all seven.
            menuService.AddMenuScreen<AndonStreamViewModel>("Real Time.Streams.Andon Stream", "9");
            menuService.AddMenuScreen<CycleStreamViewModel>("Real Time.Streams.Cycle Stream", "9");
            menuService.AddMenuScreen<DataChangedStreamViewModel>("Real Time.Streams.Data Changed Stream", "9");
            menuService.AddMenuScreen<DashboardViewModel>("Real Time.Dashboard", "9");
            menuService.AddMenuScreen<FactoryInformationStreamViewModel>("Real Time.Streams.Factory Information Stream", "9");
            menuService.AddMenuScreen<ForcePositionStreamViewModel>("Real Time.Streams.Force / Position Stream", "9");
            menuService.AddMenuScreen<ModeStreamViewModel>("Real Time.Streams.Mode Stream", "9");
        }
    }
}
