/*
 * Shows the latest routing cycle for an identifier received through Prism navigation.
 * OnNavigatedTo sets Identifier, and the constructor's WhenAnyValue subscription reacts to each
 * new Identifier by executing LoadCommand. LoadCommand runs Load against
 * IRoutingOverrideDataAccess and fills SerialNumber, LastAreaDesc, LastCycleStatus and
 * LastCycleTimestamp. IsBusy is true while the query is awaited, and Load discards results that
 * arrive after Identifier has moved on.
 */
using Prism.Regions;
using System;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;
using ReactiveUI;
using Serilog;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Enums;

namespace RallaRex.Module.Quality.ViewModels
{
    public class IdentifierStatusViewModel : ReactiveObject, INavigationAware
    {
        private readonly ILogger _logger;
        private readonly IRoutingOverrideDataAccess _dataAccess;

        private bool _isBusy;
        private string _identifier;
        private string _serialNumber;
        private string _lastAreaDesc;
        private RoutingCycleStatus? _lastCycleStatus;
        private DateTime? _lastCycleTimestamp;

        public IdentifierStatusViewModel(ILogger logger, IRoutingOverrideDataAccess dataAccess)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _dataAccess = dataAccess ?? throw new ArgumentNullException(nameof(dataAccess));
            LoadCommand = ReactiveCommand.CreateFromTask<string>(Load);
            // WhenAnyValue emits the current value when subscribed, so Load first runs with a null
            // Identifier and clears the fields. The empty error handler keeps a failed load,
            // already logged and rethrown by Load, from surfacing as an unhandled exception here.
            this.WhenAnyValue(x => x.Identifier).Subscribe(id => LoadCommand.Execute(id).Subscribe(_ => { }, _ => { }));
        }

        public ReactiveCommand<string, Unit> LoadCommand { get; }

        private async Task Load(string identifier)
        {
            // Blank input clears the display to empty strings and nulls without touching the
            // database or IsBusy.
            if (string.IsNullOrWhiteSpace(identifier))
            {
                SerialNumber = string.Empty;
                LastAreaDesc = string.Empty;
                LastCycleStatus = null;
                LastCycleTimestamp = null;
                return;
            }
            try
            {
                IsBusy = true;
                // Rows without a CycleStartTimestamp are dropped and the newest start wins: given
                // starts of 08:00, 09:30 and none, the 09:30 row is used. When no row qualifies,
                // info is null and all four outputs become null rather than empty.
                var info = (await _dataAccess.GetTask(identifier)).Where(x => x.CycleStartTimestamp.HasValue).OrderByDescending(x => x.CycleStartTimestamp).FirstOrDefault();
                // Identifier may have changed while the query was awaited, so a result for an
                // older identifier is dropped and cannot overwrite the newer one.
                if (identifier != Identifier)
                {
                    return;
                }

                SerialNumber = info?.SerialNumber;
                LastAreaDesc = info?.AreaDesc;
                LastCycleStatus = info?.RoutingCycleStatus;
                LastCycleTimestamp = info?.CycleStartTimestamp;
            }
            catch (Exception ex)
            {
                _logger.Error(ex, "Error Loading Routing Override...");
                // Rethrowing hands the error to the Execute subscriber in the constructor after it
                // has been logged.
                throw;
            }
            finally
            {
                IsBusy = false;
            }
        }

        public void OnNavigatedTo(NavigationContext navigationContext) => Identifier = (string)navigationContext.Parameters["Identifier"];

        /// <summary>
        /// Returning true lets Prism reuse this instance for every navigation to the view, so
        /// OnNavigatedTo only swaps Identifier.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext) => true;

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        public bool IsBusy
        {
            get => _isBusy;
            set => this.RaiseAndSetIfChanged(ref _isBusy, value);
        }

        public string Identifier
        {
            get => _identifier;
            set => this.RaiseAndSetIfChanged(ref _identifier, value);
        }

        public string SerialNumber
        {
            get => _serialNumber;
            set => this.RaiseAndSetIfChanged(ref _serialNumber, value);
        }

        public string LastAreaDesc
        {
            get => _lastAreaDesc;
            set => this.RaiseAndSetIfChanged(ref _lastAreaDesc, value);
        }

        public RoutingCycleStatus? LastCycleStatus
        {
            get => _lastCycleStatus;
            set => this.RaiseAndSetIfChanged(ref _lastCycleStatus, value);
        }

        public DateTime? LastCycleTimestamp
        {
            get => _lastCycleTimestamp;
            set => this.RaiseAndSetIfChanged(ref _lastCycleTimestamp, value);
        }
    }
}
