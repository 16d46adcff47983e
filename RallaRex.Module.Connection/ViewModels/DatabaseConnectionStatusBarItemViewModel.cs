/*
 * Publishes a database connection flag for a status bar item: each value from the
 * connection-string observable triggers one heartbeat call, whose results become Connected in
 * order, and a command navigates the shell region to the connection view.
 */
using Prism.Regions;
using System;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using RallaRex.Database.Interfaces;
using RallaRex.Module.Connection.Views;
using ReactiveUI;

namespace RallaRex.Module.Connection.ViewModels
{
    public class DatabaseConnectionStatusBarItemViewModel : ReactiveObject
    {
        private readonly IRegionManager _regionManager;
        private readonly ObservableAsPropertyHelper<bool> _connected;
        public DatabaseConnectionStatusBarItemViewModel(IRegionManager regionManager,
            IDbConnectionService connectionService,
            IHeartbeatDataAccess heartbeatDataAccess)
        {
            _regionManager = regionManager ?? throw new ArgumentNullException(nameof(regionManager));
            if (connectionService == null)
            {
                throw new ArgumentNullException(nameof(connectionService));
            }

            if (heartbeatDataAccess == null)
            {
                throw new ArgumentNullException(nameof(heartbeatDataAccess));
            }

            // Concat runs heartbeats one at a time in arrival order, so an older check cannot
            // overwrite a newer result; Connected reads false until the first heartbeat completes.
            _connected = connectionService.ConnectionStringObservable
                .Select(x => Observable.FromAsync(async () => await heartbeatDataAccess.Heartbeat()))
                .Concat()
                .ToProperty(this, model => model.Connected);
            
            NavigateCommand = ReactiveCommand.Create(Navigate);
        }

        public ReactiveCommand<Unit, Unit> NavigateCommand { get; }

        public bool Connected => _connected.Value;

        private void Navigate()
        {
            // The view's full type name serves as the relative navigation URI, so the view must be
            // registered for navigation under that name.
            string navPath = typeof(ConnectionView).FullName;
            _regionManager.RequestNavigate("ShellRegion", new Uri(navPath,UriKind.Relative));
        }
    }
}
