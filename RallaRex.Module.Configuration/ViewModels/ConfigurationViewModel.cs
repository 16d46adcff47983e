/*
 * Shows process configuration records as groups in a tree and saves the user's edits back to the
 * database. Loading reads seven record kinds, one data-access object per kind, groups the records
 * by area, part family and a per-kind title, and refills one shared ReactiveList. Save takes the
 * dirty children of every group, upserts each through the data access that matches its view-model
 * type, then calls Loading again to rebuild the tree. LoadCommand and SaveCommand wrap these steps
 * between SetBusy and RemoveBusy, and the constructor's subscriptions keep group expansion and
 * column width in step.
 */
using DynamicData;
using Prism.Regions;
using RallaRex.Database.Interfaces;
using RallaRex.Interfaces;
using RallaRex.Module.Authorization;
using RallaRex.Module.Configuration.ViewModels.Wrappers;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using ReactiveUI;
using ReactiveUI.Legacy;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using Db = RallaRex.Database.Interfaces.Model;
namespace RallaRex.Module.Configuration.ViewModels
{

    public class ConfigurationViewModel : ReactiveScreen
    {
        #region Fields

        private readonly IAuthorizationService _authorizationService;

        /// <summary>
        /// One data-access object per record kind; Save picks one by the runtime type of a dirty
        /// child, and Loading reads from each of them in turn.
        /// </summary>
        private readonly ISimpleDataAccess<Db.Process.HighLowLimitMinimal> _highLowDataAccess;
        private readonly ISimpleDataAccess<Db.Process.PressLimitMinimal> _pressDataAccess;
        private readonly ISimpleDataAccess<Db.Process.RundownLimitMinimal> _rundownDataAccess;
        private readonly ISimpleDataAccess<Db.Process.TargetToleranceLimitMinimal> _targetToleranceDataAccess;

        private readonly ISimpleDataAccess<Db.Process.CycleTimeEntity> _cycleTimeDataAccess;
        private readonly ISimpleDataAccess<Db.Process.ProductionCount> _productionCountDataAccess;
        private readonly ISimpleDataAccess<Db.Routing> _routingDataAccess;

        /// <summary>
        /// ChangeTrackingEnabled must stay true: the constructor's expand/collapse subscription
        /// relies on ItemChanged, which only reports property changes of items while tracking is
        /// on.
        /// </summary>
        private ReactiveList<GroupedConfigurationViewModel> _collection =
            new ReactiveList<GroupedConfigurationViewModel> {ChangeTrackingEnabled = true};

        #endregion

        #region Ctor

        public ConfigurationViewModel(IAuthorizationService authorizationService,
            ISimpleDataAccess<Db.Process.HighLowLimitMinimal> highLowDataAccess,
            ISimpleDataAccess<Db.Process.PressLimitMinimal> pressDataAccess,
            ISimpleDataAccess<Db.Process.RundownLimitMinimal> rundownDataAccess,
            ISimpleDataAccess<Db.Process.TargetToleranceLimitMinimal> targetToleranceDataAccess,
            ISimpleDataAccess<Db.Process.CycleTimeEntity> cycleTimeDataAccess,
            ISimpleDataAccess<Db.Process.ProductionCount> productionCountDataAccess,
            ISimpleDataAccess<Db.Routing> routingDataAccess, ILogger logger, IDialogService dialogService,
            IDesktopAlertService desktopAlertService) : base("Process", logger, dialogService, desktopAlertService)
        {
            // Only the authorization service is null-checked here, because Save calls it before
            // anything else; the data-access arguments are stored as given.
            _authorizationService = authorizationService ??
                                    throw new ArgumentNullException(nameof(authorizationService));

            _highLowDataAccess = highLowDataAccess;
            _pressDataAccess = pressDataAccess;
            _rundownDataAccess = rundownDataAccess;
            _targetToleranceDataAccess = targetToleranceDataAccess;

            _cycleTimeDataAccess = cycleTimeDataAccess;
            _productionCountDataAccess = productionCountDataAccess;
            _routingDataAccess = routingDataAccess;

            LoadCommand = ReactiveCommand.CreateFromTask(Load);
            SaveCommand = ReactiveCommand.CreateFromTask(Save);

            // working around treeview bug where we can't only expand one node at a time

            Collection
                .ItemChanged
                .Where(x => x.PropertyName == nameof(GroupedConfigurationViewModel.IsExpanded))
                .Where(x => x.Sender.IsExpanded)
                .SelectMany(x => Collection
                    .Where(y => y != x.Sender && y.AreaDesc == x.Sender.AreaDesc && y.PartDesc == x.Sender.PartDesc && y.IsExpanded))
                .Subscribe(x => x.IsExpanded = false);

            // WhenAnyValue emits the current value on subscribe, which at this point meets an
            // empty list. After that, each change resets Width on every group already in the list;
            // for example, ColumnWidth 120 gives each group a Width of 150.
            this.WhenAnyValue(x => x.ColumnWidth)
                .SelectMany(x => Collection)
                .Subscribe(x => x.Width = ColumnWidthIncludingOffset);
        }

        #endregion

        #region Properties

        public ReactiveCommand<Unit, Unit> SaveCommand { get; private set; }
        /// <summary>
        /// Runs through SaveCommand. A refused authorization returns without writing, and the
        /// finally block still clears the busy state.
        /// </summary>
        private async Task Save()
        {
            SetBusy("Saving...");

            try
            {
                if (!await _authorizationService.Authorize())
                {
                    return;
                }

                var tasks = new List<Task>();

                // Flattens the children of all groups, keeps only the dirty ones and buckets them
                // by runtime type, so each bucket can be sent to the data access for that type.
                foreach (var group in from x in Collection
                    from y in x.Children
                    where y.IsDirty
                    group y by y.GetType()
                    into @group
                    select @group)
                {
                    // Each branch turns its children into database models with GetModel and starts
                    // one UpsertAsync per child, passing an empty callback; the tasks are
                    // collected and not awaited one by one.
                    if (group.Key == typeof(CycleTimeViewModel))
                    {
                        tasks.AddRange(from x in @group.OfType<CycleTimeViewModel>()
                            select x.GetModel()
                            into cycleTime
                            select _cycleTimeDataAccess.UpsertAsync<object>(cycleTime, d => { }));
                    }
                    else if (group.Key == typeof(ProductionCountViewModel))
                    {
                        tasks.AddRange(from x in @group.OfType<ProductionCountViewModel>()
                            select x.GetModel()
                            into productionCount
                            select _productionCountDataAccess.UpsertAsync<object>(productionCount, d => { }));
                    }
                    else if (group.Key == typeof(RoutingViewModel))
                    {
                        tasks.AddRange(from x in @group.OfType<RoutingViewModel>()
                            select x.GetModel()
                            into routing
                            select _routingDataAccess.UpsertAsync<object>(routing, d => { }));
                    }
                    else if (group.Key == typeof(HighLowLimitViewModel))
                    {
                        tasks.AddRange(from x in @group.OfType<HighLowLimitViewModel>()
                            select x.GetModel()
                            into limit
                            select _highLowDataAccess.UpsertAsync<object>(limit, d => { }));
                    }
                    else if (group.Key == typeof(PressLimitViewModel))
                    {
                        tasks.AddRange(from x in @group.OfType<PressLimitViewModel>()
                            select x.GetModel()
                            into limit
                            select _pressDataAccess.UpsertAsync<object>(limit, d => { }));
                    }
                    else if (group.Key == typeof(RundownLimitViewModel))
                    {
                        tasks.AddRange(from x in @group.OfType<RundownLimitViewModel>()
                            select x.GetModel()
                            into limit
                            select _rundownDataAccess.UpsertAsync<object>(limit, d => { }));
                    }
                    else if (group.Key == typeof(TargetToleranceLimitViewModel))
                    {
                        tasks.AddRange(from x in @group.OfType<TargetToleranceLimitViewModel>()
                            select x.GetModel()
                            into limit
                            select _targetToleranceDataAccess.UpsertAsync<object>(limit, d => { }));
                    }
                    else
                    {
                        // A dirty child whose type has no branch here ends the save with this
                        // exception; any writes already started for earlier buckets are left
                        // running, and the finally block still clears the busy state.
                        throw new NotSupportedException();
                    }
                }

                // Waits for all upserts together; if any of them fails, the exception comes out
                // here and the reload below does not happen.
                await Task.WhenAll(tasks.ToArray());

                // Rebuilds the tree from the database so it shows the stored values after the
                // save.
                await Loading();
            }
            finally
            {
                RemoveBusy();
            }
        }

        public ReactiveCommand<Unit, Unit> LoadCommand { get; private set; }
        /// <summary>
        /// Runs through LoadCommand and on first navigation; the finally block clears the busy
        /// state whether loading succeeds or throws.
        /// </summary>
        private async Task Load()
        {
            SetBusy("Loading...");

            try
            {
                await Loading();
            }
            finally
            {
                RemoveBusy();
            }
        }

        /// <summary>
        /// Reads each record kind in turn, each read awaited before the next starts. Every grouped
        /// sequence is deferred, so the group view models are only built when AddRange enumerates
        /// them, using the column width at that moment.
        /// </summary>
        private async Task Loading()
        {
            var cycleTimes = await _cycleTimeDataAccess.GetAsync();
            // The anonymous-type key compares by value, so records sharing area and part family
            // form one group; cycle times and production counts use fixed titles.
            var cycleTimesGrouped =
                cycleTimes
                    .GroupBy(x => new { x.Area.AreaDesc, x.PartTypeFamily.PartTypeFamilyDesc })
                    .Select(x =>
                        new GroupedConfigurationViewModel(x.Key.AreaDesc, x.Key.PartTypeFamilyDesc, "CYCLE TIMES",
                            x.Select(y => new CycleTimeViewModel(y)).ToList(), ColumnWidthIncludingOffset));

            var productionCounts = await _productionCountDataAccess.GetAsync();
            var productionCountsGrouped =
                productionCounts
                    .GroupBy(x => new { Area = x.Area.AreaDesc, PartTypeFamilyDesc = x.PartTypeFamily.PartTypeFamilyDesc })
                    .Select(x =>
                        new GroupedConfigurationViewModel(x.Key.Area, x.Key.PartTypeFamilyDesc, "PRODUCTION COUNTS",
                            x.Select(y => new ProductionCountViewModel(y)).ToList(), ColumnWidthIncludingOffset));

            var routings = await _routingDataAccess.GetAsync();
            // Routes are part of the key, so one area and part family with two routes yields two
            // groups, titled for example "ROUTING (A)" and "ROUTING (B)".
            var routingGrouped =
                routings
                    .GroupBy(x => new { Area = x.Area.AreaDesc, PartTypeFamilyDesc = x.PartTypeFamily.PartTypeFamilyDesc, RouteDesc = x.Route.RouteDesc })
                    .Select(x =>
                        new GroupedConfigurationViewModel(x.Key.Area, x.Key.PartTypeFamilyDesc,
                            $"ROUTING ({x.Key.RouteDesc})", x.Select(y => new RoutingViewModel(y)).ToList(), ColumnWidthIncludingOffset));

            var highLowLimits = await _highLowDataAccess.GetAsync();
            // The four limit kinds group on area, part family and characteristic, and the
            // characteristic description becomes the group title.
            var highLowGrouped =
                highLowLimits
                    .GroupBy(x => new { AreaDesc = x.Area.AreaDesc, PartTypeFamilyDesc = x.PartTypeFamily.PartTypeFamilyDesc, x.StdChar.StdCharDesc })
                    .Select(x =>
                        new GroupedConfigurationViewModel(x.Key.AreaDesc, x.Key.PartTypeFamilyDesc, x.Key.StdCharDesc,
                            x.Select(y => new HighLowLimitViewModel(y)), ColumnWidthIncludingOffset));

            var pressLimits = await _pressDataAccess.GetAsync();
            var pressGrouped =
                pressLimits
                    .GroupBy(x => new { Area = x.Area.AreaDesc, PartTypeFamilyDesc = x.PartTypeFamily.PartTypeFamilyDesc, x.StdChar.StdCharDesc })
                    .Select(x =>
                        new GroupedConfigurationViewModel(x.Key.Area, x.Key.PartTypeFamilyDesc, x.Key.StdCharDesc,
                            x.Select(y => new PressLimitViewModel(y)).ToList(), ColumnWidthIncludingOffset));

            var rundownLimits = await _rundownDataAccess.GetAsync();
            var rundownGrouped =
                rundownLimits
                    .GroupBy(x => new { Area = x.Area.AreaDesc, PartTypeFamilyDesc = x.PartTypeFamily.PartTypeFamilyDesc, x.StdChar.StdCharDesc })
                    .Select(x =>
                        new GroupedConfigurationViewModel(x.Key.Area, x.Key.PartTypeFamilyDesc, x.Key.StdCharDesc,
                            x.Select(y => new RundownLimitViewModel(y)).ToList(), ColumnWidthIncludingOffset));

            var targetToleranceLimits = await _targetToleranceDataAccess.GetAsync();
            var targetToleranceGrouped =
                targetToleranceLimits
                    .GroupBy(x => new { Area = x.Area.AreaDesc, PartTypeFamilyDesc = x.PartTypeFamily.PartTypeFamilyDesc, x.StdChar.StdCharDesc })
                    .Select(x =>
                        new GroupedConfigurationViewModel(x.Key.Area, x.Key.PartTypeFamilyDesc, x.Key.StdCharDesc,
                            x.Select(y => new TargetToleranceLimitViewModel(y)).ToList(), ColumnWidthIncludingOffset));

            // Joins the seven group sequences in this order; Union also drops any group that
            // compares equal to one already yielded.
            var gridViews = cycleTimesGrouped
                .Union(productionCountsGrouped)
                .Union(routingGrouped)
                .Union(highLowGrouped)
                .Union(pressGrouped)
                .Union(rundownGrouped)
                .Union(targetToleranceGrouped);

            // Clears and refills the existing list instead of assigning Collection, so the
            // constructor's subscriptions stay attached. Suppressing notifications holds back the
            // per-item change events of Clear and AddRange until the block ends.
            using (Collection.SuppressChangeNotifications())
            {
                Collection.Clear();
                Collection.AddRange(gridViews);
            }
        }

        /// <summary>
        /// Loads only when initialized is false; on every other navigation no reload happens and
        /// the current tree is kept.
        /// </summary>
        protected override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            return initialized
                ? Task.CompletedTask
                : Load();
        }

        public ReactiveList<GroupedConfigurationViewModel> Collection
        {
            get => _collection;
            // Assigning a new list raises the property change, but the constructor's subscriptions
            // stay attached to the list that existed at construction.
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }

        private double _columnWidth = default;
        public double ColumnWidth 
        {
            get => _columnWidth;
            set => this.RaiseAndSetIfChanged(ref _columnWidth, value);
        }

        /// <summary>
        /// Width given to every group: the bound ColumnWidth plus a fixed offset of 30, applied
        /// both when groups are built and whenever ColumnWidth changes.
        /// </summary>
        private double ColumnWidthIncludingOffset =>
            ColumnWidth + 30; // 30 is column offset appx 

        #endregion
    }
}
