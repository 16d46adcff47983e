/*
 * Lists areas and the state codes of the selected area, lets the codes be edited and saves them
 * with direct SQL. The constructor connects two DynamicData source lists to sorted read-only
 * collections bound on the dispatcher, so all edits go through the source lists. First navigation
 * loads areas. Setting SelectedAreaId runs LoadCommand, which replaces the state code list for
 * that area. Save issues one UPDATE per displayed state code.
 */
using DynamicData;
using DynamicData.Binding;
using Prism.Regions;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Interfaces;
using RallaRex.Module.Configuration.Models;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace RallaRex.Module.Configuration.ViewModels
{
    public class StateCodeViewModel : ReactiveScreen
    {
        private readonly IDbService _databaseService;
        /// <summary>
        /// The writable store behind AreaCollection; the UI reads only the bound, sorted copy.
        /// </summary>
        private readonly SourceList<Area> _areaList;
        private readonly SourceList<StateCodeEntity> _areaStateCodeList;

        private ReadOnlyObservableCollection<Area> _areaCollection;
        public ReadOnlyObservableCollection<Area> AreaCollection
        {
            get { return _areaCollection; }
            set { this.RaiseAndSetIfChanged(ref _areaCollection, value); }
        }

        private ReadOnlyObservableCollection<StateCodeEntity> _collection;
        public ReadOnlyObservableCollection<StateCodeEntity> Collection
        {
            get { return _collection; }
            set { this.RaiseAndSetIfChanged(ref _collection, value); }
        }

        private short? _selectedAreaId;
        public short? SelectedAreaId
        {
            get { return _selectedAreaId; }
            set { this.RaiseAndSetIfChanged(ref _selectedAreaId, value); }
        }

        public StateCodeViewModel(
            ILogger logger,
            IDbService databaseService,
            IDialogService dialogService,
            IDesktopAlertService desktopAlertService) : base("State Codes", logger, dialogService, desktopAlertService)
        {
            _databaseService = databaseService ?? throw new ArgumentNullException(nameof(databaseService));

            _areaList = new SourceList<Area>();
            // Bind writes _areaCollection directly rather than through the AreaCollection setter.
            // Subscribe starts the pipeline, and items are sorted by AreaDesc and delivered on the
            // dispatcher.
            _areaList.Connect().Sort(SortExpressionComparer<Area>.Ascending(x => x.AreaDesc)).ObserveOnDispatcher().Bind(out _areaCollection).Subscribe();

            _areaStateCodeList = new SourceList<StateCodeEntity>();
            _areaStateCodeList.Connect().Sort(SortExpressionComparer<StateCodeEntity>.Ascending(x => x.StateCode)).ObserveOnDispatcher().Bind(out _collection).Subscribe();

            LoadCommand = ReactiveUI.ReactiveCommand.CreateFromTask<short?>(Load);
            SaveCommand = ReactiveUI.ReactiveCommand.CreateFromTask(Save);

            // Null selections are skipped. Each load's error is swallowed by Catch, so one failed
            // load does not end this subscription. Concat runs loads one after another in
            // selection order, so a slow load cannot overwrite a later one.
            this.WhenAnyValue(x => x.SelectedAreaId).Where(x => x.HasValue)
                .Select(x => LoadCommand.Execute(x).Catch(Observable.Empty<System.Reactive.Unit>()))
                .Concat()
                .Subscribe();
        }

        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SaveCommand { get; }

        private async Task Save()
        {
            try
            {
                SetBusy("Saving...");

                // Each row is matched on AreaId and StateCode, so those two act as the key and are
                // never changed. Only StateCodeDesc, IsShared and IsOperator are written, and no
                // rows are inserted.
                Task[] tasks = Collection.Select(areaStateCode => _databaseService.ExecuteAsync("UPDATE FIS.StateCode SET StateCodeDesc = @StateCodeDesc, IsShared = @IsShared, IsOperator = @IsOperator WHERE AreaId = @AreaId AND StateCode = @StateCode", areaStateCode, CommandType.Text)).Cast<Task>().ToArray();

                // All updates run at once; WhenAll waits for every one and then rethrows if any
                // failed.
                await Task.WhenAll(tasks);
            }
            finally
            {
                RemoveBusy();
            }
        }

        public ReactiveUI.ReactiveCommand<short?, System.Reactive.Unit> LoadCommand { get; }

        private async Task Load(short? areaId)
        {
            try
            {
                SetBusy("Loading...");

                // areaId is never null when called through the SelectedAreaId subscription, which
                // filters nulls, but a direct LoadCommand execution can pass null.
                var results = await _databaseService.QueryAsync<StateCodeEntity>("SELECT * FROM FIS.StateCode WHERE AreaId = @AreaId", new { AreaId = areaId }, CommandType.Text);

                // Edit applies the clear and refill as one change set, so the bound collection is
                // replaced in a single update.
                _areaStateCodeList.Edit(inner =>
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

        protected override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            // Areas load only on the first navigation; later visits keep the current list.
            if (initialized)
            {
                return Task.CompletedTask;
            }
            else
            {
                return Loading();
            }
        }

        private async Task Loading()
        {
            try
            {
                SetBusy("Loading...");

                var results = await _databaseService.QueryAsync<Area>("SELECT * FROM Core.Area", null, CommandType.Text);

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
    }
}
