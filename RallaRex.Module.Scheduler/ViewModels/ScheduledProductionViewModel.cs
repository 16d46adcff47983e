/*
 * Loads the current scheduled production state of areas and the list of process groups, and
 * exposes each as a sorted, read-only collection of wrapper view models. Two DynamicData source
 * lists feed pipelines built in the constructor that sort the records, wrap each one, move changes
 * onto the dispatcher and bind them into the backing collections. Loading refills both lists. It
 * runs on first navigation, through LoadCommand, and again after a group wrapper's save completes,
 * since each group wrapper is given Loading as its callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using DynamicData;
using DynamicData.Aggregation;
using DynamicData.Binding;
using DynamicData.Kernel;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.View.Infrastructure;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using RallaRex.Interfaces;
using Prism.Events;
using Prism.Ioc;
using Prism.Regions;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Scheduler.ViewModels
{
    public class ScheduledProductionViewModel : ReactiveScreen
    {
        private readonly IDbService _databaseService;
        private readonly IScheduleDataService _scheduleDataService;
        /// <summary>
        /// Holds the raw area records; the view sees them only through the sorted, wrapped
        /// AreaCollection.
        /// </summary>
        private readonly SourceList<ScheduledProduction> _areaList;
        private readonly SourceList<Database.Interfaces.Model.Group> _groupList;
        private ReadOnlyObservableCollection<ScheduledProductionViewModelWrapper> _areaCollection;
        private ReadOnlyObservableCollection<GroupProductionViewModelWrapper> _groupCollection;

        public ScheduledProductionViewModel(ILogger logger, IDbService databaseService, IScheduleDataService scheduleDataService, IDialogService dialogService, IDesktopAlertService desktopAlertService)
            : base("Scheduled Production", logger, dialogService, desktopAlertService)
        {
            _databaseService = databaseService ?? throw new ArgumentNullException(nameof(databaseService));
            _scheduleDataService = scheduleDataService ?? throw new ArgumentNullException(nameof(scheduleDataService));

            _areaList = new SourceList<ScheduledProduction>();

            LoadCommand = ReactiveCommand.CreateFromTask(Loading);

            // Bind assigns _areaCollection directly, so the property setter is bypassed and the
            // binding itself reports item changes. Transform builds a new wrapper for each added
            // item, so every reload replaces all area wrappers.
            _areaList.Connect()
                .Sort(SortExpressionComparer<ScheduledProduction>.Ascending(x => x.AreaName))
                .Transform(x => new ScheduledProductionViewModelWrapper(_databaseService, x))
                .ObserveOnDispatcher()
                .Bind(out _areaCollection)
                .Subscribe();

            _groupList = new SourceList<Database.Interfaces.Model.Group>();

            _groupList.Connect()
                .Sort(SortExpressionComparer<Database.Interfaces.Model.Group>.Ascending(x => x.GroupName))
                .Transform(x => new GroupProductionViewModelWrapper(_databaseService, Loading, x))
                .ObserveOnDispatcher()
                .Bind(out _groupCollection)
                .Subscribe();

        }

        protected override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            // Loads only when the base reports the screen as not yet initialized; otherwise it
            // returns an already completed task.
            return initialized ? Task.CompletedTask : Loading();
        }

        public ReactiveCommand<Unit, Unit> LoadCommand { get; }

        private async Task Loading()
        {
            try
            {
                SetBusy("Loading...");

                var areaResults = await _scheduleDataService.GetNextProductionIncrementV2(DateTime.Now);

                // Clear and AddRange inside one Edit produce a single change set, so the bound
                // collection is refilled in one batch.
                _areaList.Edit(inner =>
                {
                    inner.Clear();
                    inner.AddRange(areaResults);
                });

                // Runs only after the area list is refilled; if the area query throws, the group
                // list keeps its previous contents.
                var groupResults =
                    await _databaseService.QueryAsync<Database.Interfaces.Model.Group>(
                        "SELECT * FROM Process.[Group]", commandType: CommandType.Text);

                _groupList.Edit(inner =>
                {
                    inner.Clear();
                    inner.AddRange(groupResults);
                });
            }
            finally
            {
                // Runs even when a query throws, so the busy state is cleared while the exception
                // still propagates to the caller.
                RemoveBusy();
            }
        }

        public ReadOnlyObservableCollection<ScheduledProductionViewModelWrapper> AreaCollection
        {
            get => _areaCollection;
            set => this.RaiseAndSetIfChanged(ref _areaCollection, value);
        }

        public ReadOnlyObservableCollection<GroupProductionViewModelWrapper> GroupCollection
        {
            get => _groupCollection;
            set => this.RaiseAndSetIfChanged(ref _groupCollection, value);
        }
    }
}
