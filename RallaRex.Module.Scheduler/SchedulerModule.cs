/*
 * Registers the scheduled production view for Prism navigation and, once the module is
 * initialised, adds a menu entry for its view model; the module depends on the module named
 * ConnectionModule.
 */
using RallaRex.Module.Scheduler.ViewModels;
using RallaRex.Module.Scheduler.Views;
using RallaRex.View.Infrastructure;
using Prism.Ioc;
using Prism.Modularity;

namespace RallaRex.Module.Scheduler
{
    [ModuleDependency("ConnectionModule")]
    public class SchedulerModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterForNavigation<ScheduledProductionView>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // The menu service is resolved from the container here, after registration, and the
            // entry is keyed by the view model type rather than the view.
            containerProvider.Resolve<View.Interfaces.IMenuService>().AddMenuScreen<ScheduledProductionViewModel>("Configuration.Scheduled Production", "4", "&#xf133;");

        }
    }
}
