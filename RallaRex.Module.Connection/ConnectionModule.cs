using System;
using System.Linq;
using System.Reactive.Linq;
using System.Windows.Threading;
using DynamicData;
using Prism.Ioc;
using Prism.Modularity;
using Prism.Regions;
using Prism.Unity;
using RallaRex.Database.Interfaces;
using RallaRex.Infrastructure.Models;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.Module.Connection.Services;
using RallaRex.Module.Connection.Views;
using RallaRex.View.Infrastructure;
using Unity;

namespace RallaRex.Module.Connection
{
    /// <summary>
    /// The module every data module depends on by the name "ConnectionModule": registers the
    /// connection services and the data services, and the connection screen.
    /// </summary>
    public class ConnectionModule : IModule
    {
        public void RegisterTypes(IContainerRegistry containerRegistry)
        {
            RegisterServices(containerRegistry.GetContainer());
            containerRegistry.RegisterForNavigation<ConnectionView>();
        }

        public void OnInitialized(IContainerProvider containerProvider)
        {
            containerProvider.Resolve<IRegionManager>().RegisterViewWithRegion("StatusBarRegion", typeof(DatabaseConnectionStatusBarItemView));

            // The hub subscribers of the other modules attach in their own OnInitialized, so the
            // profile marked AutoSelect is established only once the start has finished.
            var cacheService = containerProvider.Resolve<IConnectionCacheService>();
            var establishService = containerProvider.Resolve<IEstablishDbConnectionService>();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() =>
            {
                // The saved profiles arrive synchronously on subscription.
                cacheService.CacheObservable
                    .Take(1)
                    .Select(changes => changes.Select(x => x.Current).FirstOrDefault(x => x.AutoSelect))
                    .Where(x => x != null)
                    .Subscribe(establishService.EstablishConnection)
                    .Dispose();
            }));
        }

        /// <summary>
        /// One EstablishDbConnectionService serves its three interfaces, so the data services see
        /// the connection string that the connection screen establishes.
        /// </summary>
        public static void RegisterServices(IUnityContainer container)
        {
            container.RegisterSingleton<IHubClient, HubClient>();
            container.RegisterSingleton<IEstablishHubConnectionService, EstablishHubConnectionService>();
            container.RegisterSingleton<IConnectionCacheService, ConnectionCacheService>();
            container.RegisterSingleton<EstablishDbConnectionService>();
            container.RegisterFactory<IEstablishDbConnectionService>(c => c.Resolve<EstablishDbConnectionService>());
            container.RegisterFactory<IDbConnectionService>(c => c.Resolve<EstablishDbConnectionService>());
            container.RegisterFactory<IHubConnectionService>(c => c.Resolve<EstablishDbConnectionService>());
            DatabaseUnityRegistration.Register(container);
        }
    }
}
