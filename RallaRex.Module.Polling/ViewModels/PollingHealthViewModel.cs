/*
 * Keeps one row per IP address holding the latest transaction and error values from the health
 * service's PollingHealth stream. Each notification either updates the matching row or appends a
 * new wrapper, so rows are never removed. The subscription is disposed together with the screen's
 * CompositeDisposable.
 */
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using RallaRex.Infrastructure;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using RallaRex.Module.Polling.Interfaces;
using RallaRex.Module.Polling.ViewModels.Wrappers;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;
using ReactiveUI;
using ReactiveUI.Legacy;
using Serilog;

namespace RallaRex.Module.Polling.ViewModels
{
    public class PollingHealthViewModel : ReactiveScreen
    {
        private ReactiveList<PollingHealthViewModelWrapper> _collection = new ReactiveList<PollingHealthViewModelWrapper>();

        public PollingHealthViewModel(IPollingHealthService healthService, ILogger logger, IDialogService dialogService, IDesktopAlertService desktopAlertService) 
            : base("Health Check", logger, dialogService, desktopAlertService)
        {
            if (healthService == null) 
                throw new ArgumentNullException(nameof(healthService));

            healthService.PollingHealth
                .Subscribe(OnHealth)
                .DisposeWith(CompositeDisposable);
        }

        /// <summary>
        /// Rows are matched by IpAddress; a first-seen address gets a new wrapper, and both new and
        /// existing rows then take Transactions and Errors from the notification, so values are
        /// replaced, not summed. Example: two notifications for one address leave one row holding
        /// the second one's numbers.
        /// </summary>
        private void OnHealth(PollingHealth x)
        {
            var item = Collection.FirstOrDefault(y => y.IpAddress == x.IpAddress);
            if (null == item)
            {
                item = new PollingHealthViewModelWrapper(x);
                Collection.Add(item);
            }

            item.Transactions = x.Transactions;
            item.Errors = x.Errors;
        }

        public ReactiveList<PollingHealthViewModelWrapper> Collection { get => _collection; set => this.RaiseAndSetIfChanged(ref _collection, value); }
    }
}
