/*
 * Lets the user pick areas and a time window, then runs the Report.CorrelatedCycles stored
 * procedure and shows the returned correlated cycles sorted by timestamp. On the first navigation
 * to the screen, areas are fetched into a keyed cache that feeds a collection sorted by
 * description. Selecting a cycle sends the left and right graph regions to its first and last
 * cycle ids. Each load also selects a cycle, so loading triggers this navigation too.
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

using Prism.Regions;

using ReactiveUI;

using Serilog;

using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.Interfaces;
using RallaRex.View.Interfaces;

using RallaRex.Module.Reporting.Views;

namespace RallaRex.Module.Reporting.ViewModels
{
    public class PolarPlotCorrelatedViewModel : ReactiveScreen
    {
        private readonly IGenericDataAccess _dataAccess;
        private readonly ISimpleGetDataAccess<Area> _areaDataAccess;

        /// <summary>
        /// Keyed by AreaId, so fetched areas that share an id end up as a single entry.
        /// </summary>
        private readonly SourceCache<Area, short> _areaCache;
        private readonly SourceList<CorrelatedCycle> _collectionList;

        private ReadOnlyObservableCollection<Area> _areaCollection;

        private short _firstSelectedAreaId;
        private short _lastSelectedAreaId;
        private DateTime _startTimestamp;
        private DateTime _endTimestamp;

        private ReadOnlyObservableCollection<CorrelatedCycle> _collection;

        private readonly ObservableAsPropertyHelper<bool> _collectionEmptyPropertyHelper;

        private CorrelatedCycle _selectedItem;

        public PolarPlotCorrelatedViewModel(IGenericDataAccess dataAccess, ISimpleGetDataAccess<Area> areaDataAccess, ILogger logger, IDialogService dialogService, IDesktopAlertService desktopAlertService)
            : base("Correlated Polar Plots", logger, dialogService, desktopAlertService)
        {
          // The default window runs from one day before construction to one day after. Loading can
          // therefore start as soon as an area with a positive id is chosen.
          _startTimestamp = DateTime.Now.AddDays(-1);
          _endTimestamp = DateTime.Now.AddDays(1);
          
          _dataAccess = dataAccess;
          _areaDataAccess = areaDataAccess;

          _areaCache = new SourceCache<Area, short>(area => area.AreaId);

          // Changes are sorted and moved to the dispatcher before binding, so AreaCollection is
          // only changed on the UI thread.
          _areaCache
            .Connect()
            .Sort(SortExpressionComparer<Area>.Ascending(x => x.AreaDesc))
            .ObserveOnDispatcher()
            .Bind(out _areaCollection)
            .Subscribe();

          _collectionList = new SourceList<CorrelatedCycle>();

          _collectionList
            .Connect()
            .Sort(SortExpressionComparer<CorrelatedCycle>.Ascending(x => x.Timestamp))
            .ObserveOnDispatcher()
            .Bind(out _collection)
            .Subscribe();

          // Follows the source list's count rather than the bound view, so CollectionEmpty becomes
          // true whenever the count drops to zero, for example after a load that returns no rows.
          _collectionList.CountChanged
            .Do(Console.WriteLine)
            .Select(x => x == 0)
            .ToProperty(this, nameof(CollectionEmpty), out _collectionEmptyPropertyHelper);

          NavigateCommand = ReactiveCommand.Create<CorrelatedCycle>(Navigate);

          // Skip(1) drops the value WhenAnyValue emits on subscription. Later changes, including
          // the selection made inside Load, run NavigateCommand.
          this.WhenAnyValue(x => x.SelectedItem)
            .Skip(1)
            .InvokeCommand(NavigateCommand);
          
          // Example: with FirstSelectedAreaId 3 and the default window, the command is enabled. An
          // id of 0 or a start not before the end disables it. LastSelectedAreaId is not checked,
          // so it may be sent as 0.
          LoadCommand = ReactiveCommand.CreateFromTask(Load, this.WhenAnyValue(x => x.FirstSelectedAreaId, x => x.StartTimestamp, x => x.EndTimestamp, (a, start, end) => a > 0 && start < end));
        }

        private async Task Load()
        {
          SetBusy("Loading...");

          try
          {
            var parameters = new DynamicParameters();

            parameters.Add("@FirstAreaId", FirstSelectedAreaId, System.Data.DbType.Int16);
            parameters.Add("@LastAreaId", LastSelectedAreaId, System.Data.DbType.Int16);
            // DateTime2 with scale 3 sends the timestamps at millisecond precision.
            parameters.Add("@StartTimestamp", StartTimestamp, System.Data.DbType.DateTime2, null, 3);
            parameters.Add("@EndTimestamp", EndTimestamp, System.Data.DbType.DateTime2, null, 3);

            var results =  await _dataAccess.QueryAsync<CorrelatedCycle>("Report.CorrelatedCycles", parameters, CommandType.StoredProcedure);

            // Edit applies the clear and the add as one change set, so bound views refresh once.
            // SelectedItem takes the first row in query order, not the earliest by timestamp,
            // because sorting happens downstream. It is null when there are no results.
            _collectionList.Edit(inner =>
            {
              inner.Clear();
              inner.AddRange(results);
              SelectedItem = inner.FirstOrDefault();
            });
          }
          finally
          {
            // Runs even if the query throws, so the busy indicator is always removed. The
            // exception still surfaces through LoadCommand.
            RemoveBusy();
          }
        }

        public ReactiveCommandBase<Unit, Unit> LoadCommand { get; }
        public ReactiveCommand<CorrelatedCycle, Unit> NavigateCommand { get; }
        
        private void Navigate(CorrelatedCycle correlatedCycle)
        {
          // A load that returns no rows sets SelectedItem to null, which reaches this method
          // through the command.
          if (correlatedCycle == null)
          {
            return;
          }

          var firstParameters = new NavigationParameters();
          firstParameters.Add("CycleId", correlatedCycle.FirstCycleId);

          // Both regions show PolarPlotGraphView, each with its own CycleId: the first cycle goes
          // to the left region and the last cycle to the right.
          RegionManager.RequestNavigate("LeftPolarPlotGraphRegion", new Uri(typeof(PolarPlotGraphView).FullName, UriKind.Relative), firstParameters);

          var lastParameters = new NavigationParameters();
          lastParameters.Add("CycleId", correlatedCycle.LastCycleId);

          RegionManager.RequestNavigate("RightPolarPlotGraphRegion", new Uri(typeof(PolarPlotGraphView).FullName, UriKind.Relative), lastParameters);
        }

        protected override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            // Areas are fetched only when the screen has not been initialized yet, so returning to
            // it keeps the existing list.
            return initialized ? Task.CompletedTask : Initialize();
        }

        private async Task Initialize()
        {
          var areas = await _areaDataAccess.GetAsync();

          // Clearing before AddOrUpdate replaces the cache contents rather than merging with
          // earlier areas.
          _areaCache.Edit(inner =>
          {
            inner.Clear();
            inner.AddOrUpdate(areas);
          });
        }

        public ReadOnlyObservableCollection<Area> AreaCollection { get => _areaCollection; set => this.RaiseAndSetIfChanged(ref _areaCollection, value); }
        public short FirstSelectedAreaId { get => _firstSelectedAreaId; set => this.RaiseAndSetIfChanged(ref _firstSelectedAreaId, value); }
        public short LastSelectedAreaId { get => _lastSelectedAreaId; set => this.RaiseAndSetIfChanged(ref _lastSelectedAreaId, value); }
        public DateTime StartTimestamp { get => _startTimestamp; set => this.RaiseAndSetIfChanged(ref _startTimestamp, value); }
        public DateTime EndTimestamp { get => _endTimestamp; set => this.RaiseAndSetIfChanged(ref _endTimestamp, value); }
        public ReadOnlyObservableCollection<CorrelatedCycle> Collection { get => _collection; set => this.RaiseAndSetIfChanged(ref _collection, value); }
        public bool CollectionEmpty => _collectionEmptyPropertyHelper.Value;
        public CorrelatedCycle SelectedItem { get => _selectedItem; set => this.RaiseAndSetIfChanged(ref _selectedItem, value); }
    }
}
