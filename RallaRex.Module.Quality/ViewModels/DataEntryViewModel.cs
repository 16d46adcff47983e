/*
 * Lets a user pick a serial number and one of its areas, then records a fixed set of manual
 * backlash readings against that area's latest cycle. Setting SerialNumber runs LoadAreaCommand,
 * which fills _areaList with the newest cycle of each area, and the view reads them sorted through
 * AreaCollection. Choosing a SelectedCycle drives AreaId and CycleId and runs LoadCommand, which
 * refills _collectionList with three readings shown through Collection. SaveCommand is enabled
 * only while both ids are set and sends Collection as JSON to a stored procedure, while
 * ClearCommand empties both selections.
 */
using Dapper;
using DynamicData;
using DynamicData.Binding;
using Newtonsoft.Json;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Database.Interfaces.Model.Quality;
using RallaRex.Interfaces;
using RallaRex.View.Infrastructure.ViewModels;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RallaRex.View.Interfaces;

namespace RallaRex.Module.Quality.ViewModels
{
    public class DataEntryViewModel : ReactiveScreen
    {
        #region Fields
        private readonly IDbService _databaseService;
        private readonly SourceList<Cycle> _areaList;
        private readonly SourceList<NumericData> _collectionList;

        private ReadOnlyObservableCollection<Cycle> _areaCollection;
        private ReadOnlyObservableCollection<NumericData> _collection;
        private Cycle _selectedCycle;
        private string _serialNumber;

        private readonly ObservableAsPropertyHelper<short?> _areaIdPropertyHelper;
        private readonly ObservableAsPropertyHelper<int?> _cycleIdPropertyHelper;
        #endregion

        //*---------------------------*
        //* needs to take in:
        //*     ILogger logger
        //*     IDialogService dialogService
        //*     IDesktopAlertService desktopAlertService
        //*---------------------------*
        public DataEntryViewModel(ILogger logger, IDbService databaseService, IDialogService dialogService, IDesktopAlertService desktopAlertService) 
            : base("Data Entry", logger, dialogService, desktopAlertService)
        {
            _databaseService = databaseService ?? throw new ArgumentNullException(nameof(databaseService));
            _areaList = new SourceList<Cycle>();
            // Sort and then marshal to the dispatcher before Bind, so the bound collection only
            // changes on the UI thread; with 25 as the reset threshold, a change set larger than
            // that refreshes the view with one reset instead of item by item, and Subscribe keeps
            // the pipeline running.
            _areaList.Connect().Sort(SortExpressionComparer<Cycle>.Ascending(x => x.AreaDesc)).ObserveOnDispatcher()
                .Bind(out _areaCollection, 25).Subscribe();

            _collectionList = new SourceList<NumericData>();
            // Sorting by StdCharName keeps the three fixed names in load order: MANUAL_BACKLASH_0,
            // then MANUAL_BACKLASH_120, then MANUAL_BACKLASH_240, because they first differ at 0,
            // 1 and 2.
            _collectionList.Connect().Sort(SortExpressionComparer<NumericData>.Ascending(x => x.StdCharName)).ObserveOnDispatcher()
                .Bind(out _collection, 25).Subscribe();

            // Both helpers derive from SelectedCycle, so AreaId and CycleId become null together
            // whenever nothing is selected.
            _areaIdPropertyHelper = this.WhenAnyValue(x => x.SelectedCycle).Select(x => x?.AreaId)
                .ToProperty(this, nameof(AreaId));

            _cycleIdPropertyHelper = this.WhenAnyValue(x => x.SelectedCycle).Select(x => x?.CycleId)
                .ToProperty(this, nameof(CycleId));

            ClearCommand = ReactiveUI.ReactiveCommand.Create(Clear);
            // Save stays disabled until both derived ids have values, that is until a cycle is
            // selected, so ClearCommand also disables it.
            var isSaveCommandEnabled = this.WhenAnyValue(x => x.AreaId, x => x.CycleId, (a, c) => a.HasValue && c.HasValue);
            SaveCommand = ReactiveUI.ReactiveCommand.CreateFromTask(Save, isSaveCommandEnabled);
            // Both load commands are driven by property changes below: Catch keeps one failed load
            // from ending its subscription, and Concat runs loads one after another in the order
            // the values changed. WhenAnyValue also emits the current value at construction, so
            // LoadArea runs once with a null serial number and Load once with a null area id.
            LoadAreaCommand = ReactiveUI.ReactiveCommand.CreateFromTask<string>(LoadArea);
            LoadCommand = ReactiveUI.ReactiveCommand.CreateFromTask<short?>(Load);
            
            //*---------------------------*
            //* telling the system if the :
            //*     SelectedCycle is changed
            //*     call the LoadCommand
            //*---------------------------*
            this.WhenAnyValue(x => x.SelectedCycle).Select(x => x?.AreaId)
                .Select(x => LoadCommand.Execute(x).Catch(Observable.Empty<Unit>()))
                .Concat()
                .Subscribe();

            //*---------------------------*
            //* telling the system if the 
            //*     SerialNumber value is changed
            //*     call the LoadAreaCommand
            //*---------------------------*
            this.WhenAnyValue(x => x.SerialNumber)
                .Select(x => LoadAreaCommand.Execute(x).Catch(Observable.Empty<Unit>()))
                .Concat()
                .Subscribe();
        }

        #region Properties
        public ReadOnlyObservableCollection<Cycle> AreaCollection
        {
            get { return _areaCollection; }
            set { this.RaiseAndSetIfChanged(ref _areaCollection, value); }
        }
        public ReadOnlyObservableCollection<NumericData> Collection
        {
            get { return _collection; }
            set { this.RaiseAndSetIfChanged(ref _collection, value); }
        }
        public Cycle SelectedCycle
        {
            get { return _selectedCycle; }
            set { this.RaiseAndSetIfChanged(ref _selectedCycle, value); }
        }
        public string SerialNumber
        {
            get { return _serialNumber; }
            set { this.RaiseAndSetIfChanged(ref _serialNumber, value); }
        }
        public short? AreaId => _areaIdPropertyHelper.Value;
        public int? CycleId => _cycleIdPropertyHelper.Value;
        #endregion

        #region Load
        public ReactiveUI.ReactiveCommand<short?, Unit> LoadCommand { get; }
        /// <summary>
        /// Runs synchronously and returns a completed task; the finally block clears the busy state
        /// even on the early return.
        /// </summary>
        private Task Load(short? areaId)
        {
            try
            {
                SetBusy("Loading...");

                // Cleared before the null check, so deselecting a cycle leaves the readings list
                // empty.
                _collectionList.Clear();
                if (!areaId.HasValue) return Task.CompletedTask;

                var items = new List<NumericData>
                {
                    new NumericData
                    {
                        StdCharName = "MANUAL_BACKLASH_0"
                    },
                    new NumericData
                    {
                        StdCharName = "MANUAL_BACKLASH_120"
                    },
                    new NumericData
                    {
                        StdCharName = "MANUAL_BACKLASH_240"
                    }
                };

                _collectionList.AddRange(items);
                return Task.CompletedTask;
            }
            finally
            {
                RemoveBusy();
            }
        }
        #endregion


        #region Load Area
        public ReactiveUI.ReactiveCommand<string, Unit> LoadAreaCommand { get; }
        private async Task LoadArea(string serialNumber)
        {
            try
            {
                SetBusy("Loading...");

                // ROW_NUMBER restarts for each AreaId and counts cycles newest first by
                // CycleStartTimestamp, so keeping RowNum = 1 yields one row per area; for example,
                // an area with an earlier and a later cycle for this serial number keeps only the
                // later one.
                var results = await _databaseService.QueryAsync<Cycle>(@"WITH CTE
AS
(
  SELECT
    c.CycleId,
    c.AreaId,
    a.AreaDesc,
    ROW_NUMBER() OVER (PARTITION BY c.AreaId ORDER BY c.CycleStartTimestamp DESC) AS RowNum
  FROM Core.Cycle AS c
  JOIN Core.Area AS a ON c.AreaId = a.AreaId
  JOIN Core.Part AS p ON c.PartId = p.PartId 
  JOIN Core.SerialNumber AS sn ON p.SerialNumberId = sn.SerialNumberId
  WHERE sn.SerialNumber = @SerialNumber
)

SELECT
  CycleId,
  AreaId,
  AreaDesc
FROM CTE
WHERE RowNum = 1;", new {SerialNumber = serialNumber}, CommandType.Text);

                // Clear and refill inside one Edit, so subscribers see a single change set rather
                // than an empty list followed by the new rows.
                _areaList.Edit(inner =>
                {
                    inner.Clear();
                    inner.AddRange(results);
                });
            }
            finally
            {
                RemoveBusy();
            }
        }
        #endregion

        #region Save
        public ReactiveUI.ReactiveCommand<Unit, Unit> SaveCommand { get; }
        private async Task Save()
        {
            try
            {
                SetBusy("Saving...");

                // Serializes the sorted, bound Collection, so the JSON array follows StdCharName
                // order.
                var json = JsonConvert.SerializeObject(Collection);

                var p = new DynamicParameters();
                p.Add("@AreaId", AreaId, DbType.Int16);
                p.Add("@CycleId", CycleId, DbType.Int32);
                p.Add("@PartTypeId", null, DbType.Int16);
                p.Add("@JsonMapping", json, DbType.String);

                await _databaseService.ExecuteAsync("Quality.InsertNumericDataValues", p, CommandType.StoredProcedure);
            }
            finally
            {
                RemoveBusy();
            }
        }
        #endregion

        #region Clear
        public ReactiveUI.ReactiveCommand<Unit, Unit> ClearCommand { get; }
        /// <summary>
        /// Setting SelectedCycle to null clears AreaId, CycleId and the readings; the empty
        /// SerialNumber then runs LoadAreaCommand with an empty string, replacing the area list
        /// with whatever the query returns for it.
        /// </summary>
        private void Clear()
        {
            SelectedCycle = null;
            SerialNumber = string.Empty;
        }
        #endregion

    }
}
