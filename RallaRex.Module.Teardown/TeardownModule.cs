/*
 * A Prism module that registers four views for region navigation and, once the container is built,
 * adds a menu entry that opens TeardownViewModel. Because of the ModuleDependency attributes,
 * Prism initializes it only after the modules named ConnectionModule and AuthorizationModule.
 */
using Prism.Ioc;
using Prism.Modularity;

using RallaRex.View.Infrastructure;
using RallaRex.View.Interfaces;
using RallaRex.Module.Teardown.ViewModels;

using RallaRex.Module.Teardown.Views;

namespace RallaRex.Module.Teardown
{
    [ModuleDependency("ConnectionModule")]
    [ModuleDependency("AuthorizationModule")]
    public class TeardownModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            // Each view is registered under its type name, so navigation requests must use those
            // names.
            containerRegistry.RegisterForNavigation<RootCauseAnalysisView>();

            containerRegistry.RegisterForNavigation<TeardownView>();
            containerRegistry.RegisterForNavigation<TeardownPreferenceView>();
            containerRegistry.RegisterForNavigation<TeardownInstructionView>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // Resolved in OnInitialized, which runs after all registrations, so services
            // registered by other modules can be resolved here.
            var menu = containerProvider.Resolve<IMenuService>();

            menu.AddMenuScreen<TeardownViewModel>("Quality.Teardown", "5", "&#xf6e3;");
        }
    }
}
