/*
 * Loads every area once on first navigation and, each time an area is picked, loads that area's
 * reject reasons into a sorted list the view binds to. The save command writes every loaded reason
 * back. Two SourceLists hold the raw rows, and each feeds a sort, a dispatcher hop and a read-only
 * collection exposed as a property. Picking an area starts LoadCommand through a reactive
 * pipeline, so nothing calls Load directly. Every database step runs between SetBusy and
 * RemoveBusy, and the finally block clears the busy state even when a query throws.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Binding;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Interfaces;
using RallaRex.Module.Configuration.Models;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using Prism.Regions;
using ReactiveUI;
using Serilog;
using Unit = System.Reactive.Unit;

namespace RallaRex.Module.Configuration.ViewModels
{
    public class RejectReasonViewModel : ReactiveScreen
    {
        #region Members

        private readonly IDbService _databaseService;

        private readonly SourceList<Area> _areaList;

        private readonly SourceList<AreaRejectReason> _areaRejectReasonList;

        private ReadOnlyObservableCollection<Area> _areaCollection;

        private ReadOnlyObservableCollection<AreaRejectReason> _collection;

        private short? _selectedAreaId;

        #endregion
        #region Properties

        public ReadOnlyObservableCollection<Area> AreaCollection
        {
            get => _areaCollection;
            set => this.RaiseAndSetIfChanged(ref _areaCollection, value);
        }

        public ReadOnlyObservableCollection<AreaRejectReason> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }

        public short? SelectedAreaId
        {
            get => _selectedAreaId;
            set => this.RaiseAndSetIfChanged(ref _selectedAreaId, value);
        }

        #endregion

        #region Construction

        public RejectReasonViewModel(
            ILogger logger,
            IDbService databaseService,
            IDialogService dialogService,
            IDesktopAlertService desktopAlertService)
            : base("Reject Reasons", logger, dialogService, desktopAlertService)
        {
            _databaseService = databaseService ?? throw new ArgumentNullException(nameof(databaseService));

            _areaList = new SourceList<Area>();
            // Bind assigns _areaCollection here once, so later loads change its contents, not the
            // reference. ObserveOnDispatcher applies the changes on the UI thread even though
            // Loading edits the list after an await.
            _areaList.Connect()
                .Sort(SortExpressionComparer<Area>.Ascending(x => x.AreaDesc))
                .ObserveOnDispatcher()
                .Bind(out _areaCollection).Subscribe();

            _areaRejectReasonList = new SourceList<AreaRejectReason>();
            // Reasons are shown ordered by RejectReason. Collection is the same sorted list that
            // Save iterates.
            _areaRejectReasonList.Connect()
                .Sort(SortExpressionComparer<AreaRejectReason>.Ascending(x => x.RejectReason))
                .ObserveOnDispatcher()
                .Bind(out _collection).Subscribe();

            LoadCommand = ReactiveCommand.CreateFromTask<short?>(Load);
            SaveCommand = ReactiveCommand.CreateFromTask(Save);

            // Null selections are dropped. Catch turns a failed load into an empty sequence, so
            // the outer subscription survives and the next selection still loads. Concat runs the
            // loads one at a time in selection order: switching quickly from area 1 to area 2
            // loads 1, then 2, and 2's rows are what remain.
            this.WhenAnyValue(x => x.SelectedAreaId)
                .Where(x => x.HasValue)
                .Select(x => LoadCommand.Execute(x).Catch(Observable.Empty<Unit>()))
                .Concat()
                .Subscribe();
        }

        #endregion

        #region Commands

        public ReactiveCommand<Unit, Unit> SaveCommand { get; }

        /// <summary>
        /// Sends one UPDATE for every row in Collection, changed or not, all at once, and awaits
        /// them together. Each row's AreaId and RejectReasonId pick the database row, and its
        /// RejectReasonDesc and MaxReworkAttempts are written. Cast lets Task.WhenAll take the
        /// results as plain tasks. A failure reaches SaveCommand after RemoveBusy has run.
        /// </summary>
        private async Task Save()
        {
            try
            {
                SetBusy("Saving...");

                var tasks = Collection
                    .Select(areaRejectReason => _databaseService.ExecuteAsync("UPDATE Core.AreaRejectReason SET RejectReasonDesc = @RejectReasonDesc, MaxReworkAttempts = @MaxReworkAttempts WHERE AreaId = @AreaId AND RejectReasonId = @RejectReasonId", areaRejectReason))
                    .Cast<Task>()
                    .ToArray();

                await Task.WhenAll(tasks);
            }
            finally
            {
                RemoveBusy();
            }
        }

        public ReactiveCommand<short?, Unit> LoadCommand { get; }

        private async Task Load(short? areaId)
        {
            try
            {
                SetBusy("Loading...");

                var results = await _databaseService.QueryAsync<AreaRejectReason>(
                    "SELECT * FROM Core.AreaRejectReason WHERE AreaId = @AreaId",
                    new { AreaId = areaId });

                // Clear and AddRange inside one Edit reach subscribers as a single change, so the
                // view never shows the empty list in between.
                _areaRejectReasonList.Edit(inner =>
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

        #region Prism Window Handling

        protected override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            // Areas are queried only when initialized is false. Otherwise the existing area list
            // is kept.
            return initialized 
                ? Task.CompletedTask
                : Loading();
        }

        #endregion

        #region Misc

        private async Task Loading()
        {
            try
            {
                SetBusy("Loading...");

                var results = await _databaseService.QueryAsync<Area>("SELECT * FROM Core.Area");

                // Only the area list is replaced. The reasons already loaded for the selected area
                // stay as they are.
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
    }
}
