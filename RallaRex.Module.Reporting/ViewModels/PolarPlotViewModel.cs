/*
 * Loads polar-plot cycles for a chosen area and time window and keeps them in a sorted, bindable
 * list. Selecting a cycle opens its graph in a separate region. The area list is filled once, on
 * the first navigation to this view, through a keyed cache that is sorted by description for
 * binding. Loading runs a stored procedure through Dapper and replaces the whole cycle list. It
 * then selects the earliest cycle, and the selection pipeline set up in the constructor turns that
 * into a navigation to the graph.
 */
using Dapper;
using DynamicData;
using DynamicData.Binding;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Interfaces;
using RallaRex.Module.Reporting.Views;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using Prism.Regions;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace RallaRex.Module.Reporting.ViewModels
{
    public class PolarPlotViewModel : ReactiveScreen
    {
        private readonly IGenericDataAccess _dataAccess;
        private readonly ISimpleGetDataAccess<Area> _areaDataAccess;
        /// <summary>
        /// The default window spans two days around construction time, so a start-before-end check
        /// passes until the user changes a date.
        /// </summary>
        private DateTime _startTimestamp = DateTime.Now.AddDays(-1);
        private DateTime _endTimestamp = DateTime.Now.AddDays(1);
        private readonly SourceCache<Area, short> _areaCache;

        private readonly SourceList<JsonData> _collectionList;
        private ReadOnlyObservableCollection<Area> _areaCollection;
        private short _selectedAreaId;
        private JsonData _selectedItem;
        private ReadOnlyObservableCollection<JsonData> _collection;

        private readonly ObservableAsPropertyHelper<bool> _collectionEmptyPropertyHelper;

        public PolarPlotViewModel(IGenericDataAccess dataAccess, ISimpleGetDataAccess<Area> areaDataAccess, ILogger logger,
            IDialogService dialogService, IDesktopAlertService desktopAlertService) : base("Polar Plots", logger, dialogService, desktopAlertService)
        {
            _dataAccess = dataAccess;
            _areaDataAccess = areaDataAccess;
            _areaCache = new SourceCache<Area, short>(area => area.AreaId);
            // Areas are keyed by AreaId, sorted by AreaDesc and bound on the dispatcher, so the
            // combo box list updates on the UI thread.
            _areaCache.Connect()
                      .Sort(SortExpressionComparer<Area>.Ascending(x => x.AreaDesc))
                      .ObserveOnDispatcher()
                      .Bind(out _areaCollection)
                      .Subscribe();

            _collectionList = new SourceList<JsonData>();
            // Cycles are kept in ascending CycleTimestamp order for display.
            _collectionList.Connect()
                           .Sort(SortExpressionComparer<JsonData>.Ascending(x => x.CycleTimestamp))
                           .ObserveOnDispatcher()
                           .Bind(out _collection)
                           .Subscribe();

            // CollectionEmpty is true exactly when the list count is 0. For example, a load that
            // returns no rows makes it true.
            _collectionEmptyPropertyHelper = _collectionList.CountChanged.Do(Console.WriteLine).Select(x => x == 0).ToProperty(this, x => x.CollectionEmpty);

            NavigateCommand = ReactiveCommand.Create<int>(Navigate);

            // Skip(1) drops the initial null value, so nothing navigates before a cycle is chosen;
            // a later null selection is ignored.
            this.WhenAnyValue(x => x.SelectedItem)
                .Skip(1)
                .Where(x => x != null)
                .Select(x => x.CycleId)
                .InvokeCommand(NavigateCommand);

            // Loading is allowed only when an area id above 0 is chosen and start is strictly
            // before end. With the default dates, only the area must be picked.
            LoadCommand = ReactiveCommand.CreateFromTask(Load,
                this.WhenAnyValue(x => x.SelectedAreaId, x => x.StartTimestamp, x => x.EndTimestamp,
                                         (a, start, end) => a > 0 && start < end));
        }

        private async Task Load()
        {
            try
            {
                this.SetBusy("Loading...");
                var parameters = new DynamicParameters();
                parameters.Add("@AreaId", SelectedAreaId, DbType.Int16);
                parameters.Add("@StartTimestamp", StartTimestamp, DbType.DateTime2, size: 3);
                parameters.Add("@EndTimestamp", EndTimestamp, DbType.DateTime2, size: 3);
                var results = await _dataAccess.QueryAsync<JsonData>("Report.JsonData", parameters, CommandType.StoredProcedure);
                // Edit applies the clear and the add as one change set. If the query returns
                // nothing, SelectedItem keeps its previous value.
                _collectionList.Edit(inner =>
                {
                    inner.Clear();
                    inner.AddRange(results);
                    if (inner.Count > 0)
                        SelectedItem = inner.OrderBy(x => x.CycleTimestamp).FirstOrDefault();
                });
            }
            finally
            {
                // Running in finally clears the busy state even when the query throws, and the
                // exception still reaches the command.
                this.RemoveBusy();
            }
        }

        public ReactiveCommandBase<Unit, Unit> LoadCommand { get; }

        public ReactiveCommand<int, Unit> NavigateCommand { get; }

        /// <summary>
        /// The cycle id is passed as the "CycleId" navigation parameter. The target view is
        /// addressed by its full type name.
        /// </summary>
        private void Navigate(int cycleId)
        {
            var parameters = new NavigationParameters { { "CycleId", cycleId } };
            RegionManager.RequestNavigate("PolarPlotGraphRegion", new Uri(typeof(PolarPlotGraphView).FullName, UriKind.Relative), parameters);
        }

        protected override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            // Areas are fetched only when the initialized flag is false, so later returns to the
            // view keep the cached list.
            return initialized ? Task.CompletedTask : Initialize();
        }

        private async Task Initialize()
        {
            var areas = await _areaDataAccess.GetAsync();
            // The cache is cleared first, so areas no longer returned disappear. AddOrUpdate keeps
            // one entry per AreaId.
            _areaCache.Edit(inner =>
            {
                inner.Clear();
                inner.AddOrUpdate(areas);
            });
        }

        public ReadOnlyObservableCollection<Area> AreaCollection
        {
            get => _areaCollection;
            set => this.RaiseAndSetIfChanged(ref _areaCollection, value);
        }

        public short SelectedAreaId
        {
            get => _selectedAreaId;
            set => this.RaiseAndSetIfChanged(ref _selectedAreaId, value);
        }

        public DateTime StartTimestamp
        {
            get => _startTimestamp;
            set => this.RaiseAndSetIfChanged(ref _startTimestamp, value);
        }

        public DateTime EndTimestamp
        {
            get => _endTimestamp;
            set => this.RaiseAndSetIfChanged(ref _endTimestamp, value);
        }

        public JsonData SelectedItem
        {
            get => _selectedItem;
            set => this.RaiseAndSetIfChanged(ref _selectedItem, value);
        }

        public ReadOnlyObservableCollection<JsonData> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }

        public bool CollectionEmpty => _collectionEmptyPropertyHelper.Value;
    }
}
