/*
 * Status bar view model that exposes check and update commands and adds a Help menu entry for
 * checking. It raises a desktop alert whenever updating becomes allowed and mirrors the
 * pending-update count as a bindable property. It starts the service's polling loop, and Dispose
 * cancels the loop and disposes both commands.
 */
using RallaRex.View.Interfaces;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;

namespace RallaRex.Module.Updater.ViewModels
{
    public class UpdaterStatusBarItemViewModel : ReactiveObject, IDisposable   
    {
        private readonly ObservableAsPropertyHelper<int> _numberOfPendingUpdatesPropertyHelper;
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public UpdaterStatusBarItemViewModel(IUpdaterService updaterService, IMenuService menuService, IDesktopAlertService desktopAlertService)
        {
            if (updaterService == null) throw new ArgumentNullException(nameof(updaterService));
            if (menuService == null) throw new ArgumentNullException(nameof(menuService));
            if (desktopAlertService == null) throw new ArgumentNullException(nameof(desktopAlertService));

            // The can-execute observables are moved to the UI scheduler because the service
            // changes its state from the background polling task.
            CheckCommand = ReactiveCommand.CreateFromTask(updaterService.Check, updaterService.CanCheckObservable.ObserveOn(RxApp.MainThreadScheduler));
            UpdateCommand = ReactiveCommand.CreateFromTask(updaterService.Update, updaterService.CanUpdateObservable.ObserveOn(RxApp.MainThreadScheduler));

            menuService.AddMenuItem(
                "Help.Check for Application Updates", 
                "10",
                CheckCommand,
                updaterService.Icon);

            // Check resets the count to 0 before setting the new count. Each check that finds
            // releases therefore turns CanUpdate from false to true, and each such check adds
            // another alert.
            updaterService.CanUpdateObservable
                .Where(x => x)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x =>
                {
                    desktopAlertService.AddDesktopAlert(
                        "Application Updates Available",
                        "Please click here to apply latest features and bug fixes.",  
                        updaterService.Icon, 
                        UpdateCommand);
                });
            
            // ToProperty raises change notifications for NumberOfPendingUpdates whenever the
            // service's count changes.
            updaterService.NumberOfPendingUpdatesObservable.ToProperty(this,
                model => model.NumberOfPendingUpdates, out _numberOfPendingUpdatesPropertyHelper);

            // Create starts a polling loop tied to this instance's token, and Dispose stops it.
            updaterService.Create(_cancellationTokenSource.Token);
        }

        public ReactiveCommand<Unit, Unit> UpdateCommand { get; }
        public ReactiveCommand<Unit, Unit> CheckCommand { get; }
        public int NumberOfPendingUpdates => _numberOfPendingUpdatesPropertyHelper.Value;

        public void Dispose()
        {
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
            UpdateCommand?.Dispose();
            CheckCommand?.Dispose();
        }
    }
}
