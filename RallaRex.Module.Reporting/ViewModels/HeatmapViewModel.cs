/*
 * Loads heatmap data for a heatmap kind chosen by navigation over a user-chosen time range, and
 * exposes it sorted for binding. Navigation sets the kind and, on the first visit only, fills the
 * area list from the area data access. PreviewCommand splits the range into seven-day windows and
 * queries each one in turn. It then replaces the whole heatmap list at once with the combined
 * results. Both lists flow from DynamicData sources through a sort and onto the dispatcher into
 * read-only collections that the view binds to.
 */
using DynamicData;
using DynamicData.Binding;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Enums;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Interfaces;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using Prism.Regions;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace RallaRex.Module.Reporting.ViewModels
{
    public class HeatmapViewModel : ReactiveScreen
    {
        private readonly ISimpleGetDataAccess<Area> _areaDataAccess;
        private readonly IHeatmapDataAccess _dataAccess;

        #region Enums

        /// <summary>
        /// Set by every navigation and passed to every Preview query. A Preview run before any
        /// navigation would use the enum's default value.
        /// </summary>
        private HeatmapEnum _heatmap;

        #endregion Enums

        #region Observable Collections With Paging

        /// <summary>
        /// Feeds Results. Only Preview writes to it.
        /// </summary>
        private readonly SourceList<Heatmap> _heatmapCache;
        private IDisposable _heatmapCacheOperation;

        /// <summary>
        /// Keyed by AreaId, so several areas with the same id end up as one entry.
        /// </summary>
        private readonly SourceCache<Area, short> _areaCache;
        private IDisposable _areaOperation;

        #endregion

        #region Read Only Observable Collection

        private ReadOnlyObservableCollection<Area> _areas;
        private ReadOnlyObservableCollection<Heatmap> _results;

        #endregion

        #region Command

        [Browsable(false)]
        public ReactiveCommand<Unit, Unit> PreviewCommand { get; }

        #endregion

        public HeatmapViewModel(ISimpleGetDataAccess<Area> areaDataAccess, IHeatmapDataAccess dataAccess,
            ILogger logger, IDialogService dialogService, IDesktopAlertService desktopAlertService)
            : base("Heatmap", logger, dialogService, desktopAlertService)
        {
            _areaDataAccess = areaDataAccess ?? throw new ArgumentNullException(nameof(areaDataAccess));
            _dataAccess = dataAccess ?? throw new ArgumentNullException(nameof(dataAccess));

            _heatmapCache = new SourceList<Heatmap>();
            // The list is sorted by Row ascending and moved onto the dispatcher before binding, so
            // _results changes on the UI thread.
            _heatmapCacheOperation = _heatmapCache.Connect()
                .Sort(SortExpressionComparer<Heatmap>.Ascending(t => t.Row))
                .ObserveOnDispatcher()
                .Bind(out _results)
                .DisposeMany()
                .Subscribe();

            _areaCache = new SourceCache<Area, short>(s => s.AreaId);
            // Areas are sorted by description for display, whatever order the data access returns.
            _areaOperation = _areaCache.Connect()
                .Sort(SortExpressionComparer<Area>.Ascending(a => a.AreaDesc))
                .ObserveOnDispatcher()
                .Bind(out _areas)
                .DisposeMany()
                .Subscribe();

            // A ReactiveCommand built from a task cannot execute again while a previous Preview is
            // still running.
            PreviewCommand = ReactiveCommand.CreateFromTask(Preview);
        }

        protected override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            // This is a direct unboxing cast, so a missing or differently typed "Heatmap"
            // parameter throws here.
            _heatmap = (HeatmapEnum) navigationContext.Parameters["Heatmap"];

            // Areas load only on the first navigation. Later visits keep the cached list but still
            // pick up a new heatmap kind.
            if (initialized == false)
                return Load();

            return Task.CompletedTask;
        }

        private async Task Load()
        {
            var areas = await _areaDataAccess.GetAsync();

            // Clear and AddOrUpdate run inside one Edit, so subscribers see the replacement as a
            // single change set rather than an empty list first.
            _areaCache.Edit(list =>
            {
                list.Clear();
                list.AddOrUpdate(areas);
            });
        }

        private async Task Preview()
        {
            // SetBusy is paired with RemoveBusy in the finally block, so the busy indicator clears
            // even when a query throws.
            SetBusy("Working...");

            try
            {
                var increment = 7;
                // This can be fractional. Example: the default two-day range gives 2/7 ≈ 0.29, so
                // the loop runs once with i = 0 and the end is clipped to EndTimestamp. A 15-day
                // range gives about 2.14, so i runs 0, 1, 2 with windows covering days 0–7, 7–14
                // and 14–15. A reversed range gives a negative count, the loop never runs, and the
                // results are cleared.
                var increments = (EndTimestamp - StartTimestamp).TotalDays/increment;
                
                var tempResults = new List<Heatmap>();

                for (var i = 0; i <= increments; i++)
                {
                    var start = StartTimestamp.AddDays(i * increment);
                    var end = StartTimestamp.AddDays((i + 1) * increment);

                    if (end > EndTimestamp)
                        end = EndTimestamp;

                    // Windows are awaited one after another, not in parallel. Each uses Average
                    // aggregation and the same 300 argument.
                    var heatmaps = await _dataAccess.GetAsync(_heatmap, start, end, AggregationEnum.Average, 300);

                    tempResults.AddRange(heatmaps);
                }

                // Results are swapped only after every window has loaded. An exception in any
                // window leaves the previous results untouched.
                _heatmapCache.Edit(list =>
                {
                    list.Clear();
                    list.AddRange(tempResults);
                });
            }
            finally
            {
                RemoveBusy();
            }
        }

        #region Observables

        [Browsable(false)]
        public ReadOnlyObservableCollection<Area> Areas
        {
            get => _areas;
            set => this.RaiseAndSetIfChanged(ref _areas, value);
        }

        #endregion

        #region Display Properties

        /// <summary>
        /// Both range defaults are computed once, at construction: one day before it and one day
        /// after it.
        /// </summary>
        private DateTime _startTimestamp = DateTime.Now.AddDays(-1);

        [Display(Name = "Start Timestamp", Order = 2)]
        public DateTime StartTimestamp
        {
            get => _startTimestamp;
            set => this.RaiseAndSetIfChanged(ref _startTimestamp, value);
        }

        private DateTime _endTimestamp = DateTime.Now.AddDays(1);

        [Display(Name = "End Timestamp", Order = 3)]
        public DateTime EndTimestamp
        {
            get => _endTimestamp;
            set => this.RaiseAndSetIfChanged(ref _endTimestamp, value);
        }

        [Browsable(false)]
        public ReadOnlyObservableCollection<Heatmap> Results
        {
            get => _results;
            set => this.RaiseAndSetIfChanged(ref _results, value);
        }

        #endregion
    }
}
