/*
 * Prism module that registers seven configuration views for region navigation and then adds a menu
 * entry for each matching view model. Prism calls RegisterTypes before OnInitialized, so the views
 * are already registered by the time their menu entries exist. The declared dependencies make
 * Prism load the two named modules before this one.
 */
using RallaRex.Module.Configuration.ViewModels;
using RallaRex.Module.Configuration.Views;
using RallaRex.View.Infrastructure;
using RallaRex.View.Interfaces;
using Prism.Ioc;
using Prism.Modularity;

namespace RallaRex.Module.Configuration
{
    [ModuleDependency("AuthorizationModule")]
    [ModuleDependency("ConnectionModule")]
    public class ConfigurationModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Each call registers the view under its type name, so navigation requests must use
            // that name.
            containerRegistry.RegisterForNavigation<CharacteristicsView>();
            containerRegistry.RegisterForNavigation<ConfigurationView>();
            containerRegistry.RegisterForNavigation<OperationsView>();
            containerRegistry.RegisterForNavigation<PartTypesView>();
            containerRegistry.RegisterForNavigation<RejectReasonView>();
            containerRegistry.RegisterForNavigation<RouteView>();
            containerRegistry.RegisterForNavigation<StateCodeView>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // IMenuService is resolved, not created here, so another loaded module must have
            // registered it or Resolve fails.
            var menuService = containerProvider.Resolve<IMenuService>();

            // Every entry shares the "Configuration." prefix and the "4" argument; only Process,
            // Operations and Routes pass the optional third argument.
            menuService.AddMenuScreen<ConfigurationViewModel>("Configuration.Process", "4", "&#xf55b;");
            menuService.AddMenuScreen<OperationsViewModel>("Configuration.Operations", "4", "&#xf495;");
            menuService.AddMenuScreen<PartTypesViewModel>("Configuration.Part Types", "4");
            menuService.AddMenuScreen<RejectReasonViewModel>("Configuration.Reject Reasons", "4");
            menuService.AddMenuScreen<StateCodeViewModel>("Configuration.State Codes", "4");
            menuService.AddMenuScreen<CharacteristicsViewModel>("Configuration.Characteristics", "4");
            menuService.AddMenuScreen<RouteViewModel>("Configuration.Routes", "4", "&#xf4d7;");            
        }
    }
}
