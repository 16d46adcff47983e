/*
 * Base view model for docked screens. It checks its dependencies, derives Title from a settable
 * base title, and wraps navigation in a busy indicator, turning errors into desktop alerts.
 * Subclasses override the protected OnNavigatedTo to load data, with a flag telling them whether
 * an earlier navigation succeeded, and override CleaningUp to release their own resources.
 * Subscriptions go into the inherited CompositeDisposable, which Cleanup disposes before calling
 * CleaningUp.
 */
using System;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Telerik.Windows.Controls.Docking;
using RallaRex.Interfaces;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;
using Prism.Regions;
using ReactiveUI;
using Serilog;
using IScreen = RallaRex.View.Interfaces.IScreen;

namespace RallaRex.View.Infrastructure.ViewModels
{
    public abstract class ReactiveScreen : ValidatingReactiveObject, IScreen, ICreateScopedRegionManager,
        IRegionManagerAware, INavigationAware, IBusyIndicator, ICleanup
    {
        protected readonly ILogger Logger;
        protected readonly IDialogService DialogService;
        protected readonly IDesktopAlertService DesktopAlertService;

        /// <summary>
        /// This is set only after a navigation completes without throwing, so a failed first load
        /// is treated as a first load again on the next navigation.
        /// </summary>
        private bool _initialized;
        private readonly ObservableAsPropertyHelper<string> _titlePropertyHelper;
        private string _baseTitle;
        private bool _isBusy;
        private string _isBusyContent;
        private DockState _dockState;
        private bool _isSelected;
        private bool _isDocument = true;

        [Browsable(false)]
        public bool LayoutRounding { get; protected set; } = true;

        protected ReactiveScreen(string baseTitle, ILogger logger, IDialogService dialogService,
            IDesktopAlertService desktopAlertService)
        {
            // A blank or whitespace title is rejected with ArgumentNullException, as are the null
            // services below.
            if (string.IsNullOrWhiteSpace(baseTitle))
                throw new ArgumentNullException(nameof(baseTitle));

            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            DialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            DesktopAlertService = desktopAlertService ?? throw new ArgumentNullException(nameof(desktopAlertService));

            BaseTitle = baseTitle;

            // Title is recomputed whenever BaseTitle changes and raises its own change
            // notification. The subscription ends when the composite disposable is disposed.
            this.WhenAnyValue(x => x.BaseTitle)
                .ToProperty(this, model => model.Title, out _titlePropertyHelper)
                .DisposeWith(CompositeDisposable);

            // Logs when the composite disposable is disposed, which happens in Cleanup.
            CompositeDisposable.Add(Disposable.Create(() => Logger.Information($"Disposing {BaseTitle} Composite Disposable...")));
        }

        [Browsable(false)]
        public string Title => _titlePropertyHelper?.Value ?? BaseTitle;

        protected string BaseTitle
        {
            get => _baseTitle;
            set => this.RaiseAndSetIfChanged(ref _baseTitle, value);
        }

        /// <summary>
        /// This is async void because Prism calls it without awaiting. For that reason exceptions
        /// are caught here and shown as desktop alerts, and the busy flag is cleared in finally
        /// whatever the outcome.
        /// </summary>
        public async void OnNavigatedTo(NavigationContext navigationContext)
        {
            SetBusy("Working...");
            try
            {
                await OnNavigatedTo(navigationContext, _initialized);
                _initialized = true;
            }
            catch (Exception ex)
            {
                DesktopAlertService.AddDesktopAlert(ex);
            }
            finally
            {
                RemoveBusy();
            }
        }

        /// <summary>
        /// Receives false until one navigation has completed without throwing, then true. The
        /// default does nothing.
        /// </summary>
        protected virtual Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Returning false makes Prism region navigation create a new view instead of reusing this
        /// one.
        /// </summary>
        public virtual bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public virtual void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        [Browsable(false)]
        public bool IsBusy
        {
            get => _isBusy;
            private set => this.RaiseAndSetIfChanged(ref _isBusy, value);
        }

        [Browsable(false)]
        public string IsBusyContent
        {
            get => _isBusyContent;
            private set => this.RaiseAndSetIfChanged(ref _isBusyContent, value);
        }

        /// <summary>
        /// Busy calls are not counted, so a single RemoveBusy clears the flag after any number of
        /// SetBusy calls. IsBusyContent keeps its last value after the flag clears.
        /// </summary>
        public void SetBusy(string busyContent)
        {
            IsBusyContent = busyContent;
            IsBusy = true;
        }

        public void RemoveBusy()
        {
            IsBusy = false;
        }

        [Browsable(false)]
        public DockState DockState
        {
            get => _dockState;
            private set => this.RaiseAndSetIfChanged(ref _dockState, value);
        }

        [Browsable(false)]
        public bool IsDocument
        {
            get => _isDocument;
            private set => this.RaiseAndSetIfChanged(ref _isDocument, value);
        }

        [Browsable(false)]
        public bool IsSelected
        {
            get => _isSelected;
            set => this.RaiseAndSetIfChanged(ref _isSelected, value);
        }

        [Browsable(false)]
        public IRegionManager RegionManager { get; set; }

        [Browsable(false)]
        public virtual bool CreateScopedRegionManager => true;

        /// <summary>
        /// Once docked, the screen stops counting as a document. Nothing in this class sets
        /// IsDocument back to true.
        /// </summary>
        protected void SetDockState(DockState state)
        {
            IsDocument = false;
            DockState = state;
        }

        public void Cleanup()
        {
            Logger.Information($"Cleaning up {BaseTitle}...");
            // The composite disposable is disposed before the subclass hook runs, so this class's
            // subscriptions have already ended when CleaningUp is called.
            CompositeDisposable?.Dispose();
            CleaningUp();
        }

        protected virtual void CleaningUp()
        {
        }
    }
}
