/*
 * Registers the polling module's services and screens with Prism and adds the screens to the
 * application menu. Prism calls RegisterTypes first: it binds four service interfaces as
 * singletons, passes the underlying Unity container to two shared registration helpers, and
 * registers three views for navigation. OnInitialized runs afterwards on the built container and
 * adds menu entries for the three matching view models. The ModuleDependency attribute makes Prism
 * load "ConnectionModule" before this one.
 */
using System.Windows;
using RallaRex.Module.Polling.Interfaces;
using RallaRex.Module.Polling.Services;
using RallaRex.Module.Polling.Views;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Infrastructure;
using RallaRex.View.Interfaces;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Unity;

namespace RallaRex.Module.Polling
{
    [ModuleDependency("ConnectionModule")]
    public class PollingModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            containerRegistry.RegisterSingleton<ICopyPasteService, CopyPasteService>();
            containerRegistry.RegisterSingleton<IPollingHealthService, PollingHealthService>();
            containerRegistry.RegisterSingleton<IPollingTransactionService, PollingTransactionService>();
            containerRegistry.RegisterSingleton<IPollingViewService, PollingViewService>();

            // GetContainer comes from Prism.Unity and returns the Unity container behind the
            // registry, which is what the shared PollingUnityRegistration helpers are handed.
            var container = containerRegistry.GetContainer();
            PollingUnityRegistration.RegisterCommon(container);
            PollingUnityRegistration.RegisterView(container);

            containerRegistry.RegisterForNavigation<PollingView>();
            containerRegistry.RegisterForNavigation<PollingTransactionsView>();
            containerRegistry.RegisterForNavigation<PollingHealthView>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            // These three services are resolved at startup, without keeping the result, so they
            // exist before any screen is opened.
            containerProvider.Resolve<IPollingTransactionService>();
            containerProvider.Resolve<IPollingViewService>();
            containerProvider.Resolve<IPollingHealthService>();

            var menuService = containerProvider.Resolve<IMenuService>();
            // Menu entries are keyed by view model type; the health check entry is the only call
            // made without a third string.
            menuService.AddMenuScreen<ViewModels.PollingViewModel>("Configuration.Workflows", "4", "&#xf5fd;");
            menuService.AddMenuScreen<ViewModels.PollingTransactionsViewModel>("Real Time.Transactions", "9.1", "&#xf0ec;");
            menuService.AddMenuScreen<ViewModels.PollingHealthViewModel>("Real Time.Health Check", "9.2");
        }
    }
}
