/*
 * Updates without user action. Whenever updating becomes allowed it runs Update, and once releases
 * are applied it shows an alert and then restarts. The constructor starts the service's polling
 * loop, and Dispose cancels it.
 */
using RallaRex.Interfaces;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading;

namespace RallaRex.Module.Updater.ViewModels
{
    public class AutoUpdaterStatusBarItemViewModel : IDisposable   
    {
        private readonly CancellationTokenSource _cancellationTokenSource = new CancellationTokenSource();

        public AutoUpdaterStatusBarItemViewModel(IUpdaterService updaterService, IDialogService dialogService)
        {
            // Concat runs each queued Update only after the previous one completes, so repeated
            // true signals never overlap.
            updaterService.CanUpdateObservable
                .Where(x => x)
                .Select(x => Observable.FromAsync(() => updaterService.Update()))
                .Concat()
                .Subscribe();

            updaterService.CanRestartObservable
                .Where(x => x)
                .Throttle(TimeSpan.FromMilliseconds(1))
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x =>
                {
                    dialogService.AlertDialog(
                        "Application Restart Required",
                        "Application updates have been applied.\r\n\r\nApplication restart is required.");
                    updaterService.Restart();
                });

            updaterService.Create(_cancellationTokenSource.Token);
        }

        public void Dispose()
        {
            _cancellationTokenSource?.Cancel();
            _cancellationTokenSource?.Dispose();
        }
    }
}
