/*
 * Status-bar model that shows the scanner's connection state and opens the scanner configuration
 * dialog from a command. At construction it also starts the scanner once, if the first cached
 * settings have auto-start enabled.
 */
using System;
using System.Reactive;
using System.Reactive.Linq;
using RallaRex.Interfaces;
using RallaRex.View.Infrastructure.Views;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Enums;
using ReactiveUI;

namespace RallaRex.View.Infrastructure.ViewModels
{
    public class ScannerStatusBarItemViewModel : ReactiveObject
    {
        private readonly ObservableAsPropertyHelper<AsyncSocketState> _connectedPropertyHelper;
        private readonly IDialogService _dialogService;

        public ScannerStatusBarItemViewModel(IDialogService dialogService, IScannerCacheService scannerCacheService,
            IScannerService scannerService)
        {
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            if (scannerCacheService == null)
                throw new ArgumentNullException(nameof(scannerCacheService));
            if (scannerService == null) throw new ArgumentNullException(nameof(scannerService));

            NavigateCommand = ReactiveCommand.Create(Navigate);

            // Connected starts as Idle and is updated on the main thread. The false argument makes
            // the subscription start at once instead of on the first read of Connected.
            scannerService.StateObservable.ToProperty(this, model => model.Connected, out _connectedPropertyHelper,
                AsyncSocketState.Idle, false, RxApp.MainThreadScheduler);

            // Only the first settings value is considered. Observable.Start begins running
            // scannerService.Start on a background scheduler as soon as it is called, so the start
            // happens even though the Subscribe here only receives the inner observable.
            scannerCacheService.SettingsObservable.Take(1).Where(x => x.AutoStart).Select(x =>
                Observable.Start(() => scannerService.Start(x.IpAddress, x.PortNumber, x.Parser))).Subscribe();
        }

        public ReactiveCommand<Unit, Unit> NavigateCommand { get; }

        public AsyncSocketState Connected => _connectedPropertyHelper.Value;

        private void Navigate()
        {
            _dialogService.ContentDialog("Scanner Configuration", typeof(ScannerConfigurationView));
        }
    }
}
