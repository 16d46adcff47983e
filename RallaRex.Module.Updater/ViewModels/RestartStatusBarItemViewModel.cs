/*
 * Offers a manual restart: a command enabled only after updates are applied, and a desktop alert
 * that carries the command once restart becomes possible.
 */
using RallaRex.View.Interfaces;
using ReactiveUI;
using System;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;

namespace RallaRex.Module.Updater.ViewModels
{
    public class RestartStatusBarItemViewModel
    {
        public RestartStatusBarItemViewModel(IUpdaterService updaterService, IDesktopAlertService desktopAlertService)
        {
            if (updaterService == null) throw new ArgumentNullException(nameof(updaterService));
            if (desktopAlertService == null) throw new ArgumentNullException(nameof(desktopAlertService));

            // The command runs on the UI scheduler, and its enabled state follows
            // CanRestartObservable.
            RestartCommand = ReactiveCommand.Create(updaterService.Restart, updaterService.CanRestartObservable, RxApp.MainThreadScheduler);

            // CanRestart emits its current value on subscribe, so the alert appears at once if
            // updates were already applied before this view model was built.
            updaterService.CanRestartObservable
                .Where(x => x)
                .ObserveOn(RxApp.MainThreadScheduler)
                .Subscribe(x =>
                {
                    desktopAlertService.AddDesktopAlert(
                        "Application Restart Required",
                        "Please click here to restart the application.",
                        Icon,
                        RestartCommand);
                });
        }
        public string Icon => "&#xf021;";
        public ReactiveCommand<Unit, Unit> RestartCommand { get; }
    }
}
