/*
 * Polls a stored procedure for recent state records and shows them grouped by operation. A timer
 * fires once immediately and then every 15 seconds, and each tick runs a command that queries the
 * last 30 seconds. Results are pushed into a cache keyed by area name. The cache is projected into
 * a read-only collection with one OperationViewModel per operation name, sorted by name and bound
 * on the main thread. CleaningUp stops the timer.
 */
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Binding;
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Interfaces;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Stream.ViewModels
{
    public class DashboardViewModel : ReactiveScreen
    {
        private readonly IDbService _databaseService;
        /// <summary>
        /// The cache is keyed by AreaName, so a newer record for the same area replaces the older
        /// one. The cache always holds the latest record per area.
        /// </summary>
        private readonly SourceCache<Replay, string> _trackingCache;
        private readonly IDisposable _disposable;
        private OperationViewModel _selectedItem;
        private ReadOnlyObservableCollection<OperationViewModel> _collection;

        public DashboardViewModel(
            IDbService databaseService,
            IDesktopAlertService desktopAlertService,
            IDialogService dialogService,
            ILogger logger,
            ISchedulerProvider schedulerProvider) : base("Dashboard", logger, dialogService, desktopAlertService)
        {
            _databaseService = databaseService ?? throw new ArgumentNullException(nameof(databaseService));
            _trackingCache = new SourceCache<Replay, string>(x => x.AreaName);

            // The pipeline groups by operation name and wraps each group in an OperationViewModel,
            // sorted ascending by OperationName. The values 100 and 25 are the reset thresholds
            // for Sort and Bind. DisposeMany disposes an OperationViewModel when its group
            // disappears.
            _trackingCache.Connect()
                .Group(x => x.OperationName)
                .Transform(x => new OperationViewModel(schedulerProvider, x))
                .Sort(SortExpressionComparer<OperationViewModel>.Ascending(x => x.OperationName), SortOptimisations.None, 100)
                .ObserveOn(schedulerProvider.MainThread)
                .Bind(out _collection, 25)
                .DisposeMany()
                .Subscribe();

            LoadRealtimeCommand = ReactiveCommand.CreateFromTask(LoadRealtime);

            // StartWith makes the first load run at construction instead of after 15 seconds.
            // InvokeCommand only runs the command when it can execute, so a tick that arrives
            // while the previous query is still running is skipped.
            _disposable = Observable
                .Interval(TimeSpan.FromSeconds(15))
                .Select(y => Unit.Default)
                .StartWith(Unit.Default)
                .InvokeCommand(LoadRealtimeCommand);
        }

        public ReactiveCommand<Unit, Unit> LoadRealtimeCommand { get; }

        private async Task LoadRealtime()
        {
            // The 30-second window is twice the 15-second polling interval, so consecutive windows
            // overlap. For example, a tick at 10:00:15 queries 09:59:45–10:00:15 and the next
            // queries 09:59:60–10:00:30. Rows seen twice are harmless because AddOrUpdate replaces
            // them by area.
            var timestamp = DateTime.Now;
            var startTimestamp = timestamp.AddSeconds(-30);

            var data = await GetResults(startTimestamp, timestamp);
            // Rows are sorted by StateTimestamp, then CycleId. When several rows share an area,
            // the latest one is applied last and is the one left in the cache.
            foreach (var item in data.OrderBy(x => x.StateTimestamp).ThenBy(x => x.CycleId))
            {
                _trackingCache.AddOrUpdate(item);
            }
        }

        private async Task<System.Collections.Generic.IEnumerable<Replay>> GetResults(DateTime startTimestamp, DateTime endTimestamp)
        {
            var parameters = new DynamicParameters();
            // The buffer area name is a fixed literal passed to the procedure, and both timestamps
            // are sent as DateTime2.
            parameters.Add("@BufferAreaName", "DS_BUFFER", DbType.AnsiString);
            parameters.Add("@StartTimestamp", startTimestamp, DbType.DateTime2, null, size: 3);
            parameters.Add("@EndTimestamp", endTimestamp, DbType.DateTime2, null, size: 3);

            return await _databaseService.QueryAsync<Replay>("FIS.StateReplay", parameters, CommandType.StoredProcedure);
        }

        public OperationViewModel SelectedItem
        {
            get => _selectedItem;
            set => this.RaiseAndSetIfChanged(ref _selectedItem, value);
        }

        public ReadOnlyObservableCollection<OperationViewModel> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }

        protected override void CleaningUp()
        {
            // Disposing the interval subscription stops further polling, including the query
            // commands it would have triggered.
            _disposable?.Dispose();
        }
    }
}
