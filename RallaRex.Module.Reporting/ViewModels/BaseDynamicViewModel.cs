using System;
using System.Threading.Tasks;
using RallaRex.View.Interfaces;
using Prism.Regions;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Reporting.ViewModels
{
    /// <summary>
    /// Base of the report views shown in ReportRegion. Each run navigates with new parameters, so
    /// every navigation builds a new view model.
    /// </summary>
    public abstract class BaseDynamicViewModel : ReactiveObject, INavigationAware
    {
        protected readonly ILogger Logger;
        protected readonly IDesktopAlertService AlertService;

        private bool _initialized;
        private bool _isBusy;

        protected BaseDynamicViewModel(ILogger logger, IDesktopAlertService alertService)
        {
            Logger = logger ?? throw new ArgumentNullException(nameof(logger));
            AlertService = alertService ?? throw new ArgumentNullException(nameof(alertService));
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => this.RaiseAndSetIfChanged(ref _isBusy, value);
        }

        /// <summary>
        /// Prism calls this synchronously; failures are shown as desktop alerts and initialized
        /// stays false until one call succeeded.
        /// </summary>
        public virtual async void OnNavigatedTo(NavigationContext navigationContext)
        {
            IsBusy = true;
            try
            {
                await OnNavigatedTo(navigationContext, _initialized);
                _initialized = true;
            }
            catch (Exception ex)
            {
                AlertService.AddDesktopAlert(ex);
            }
            finally
            {
                IsBusy = false;
            }
        }

        protected virtual Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            return Task.CompletedTask;
        }

        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            return false;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }
    }
}
