/*
 * Loads the areas on the first successful navigation, sorts them by description and preselects the
 * first one. Whenever the selected area or either timestamp changes, it emits a validity flag
 * together with a dictionary of the three values. The base class hands that stream to the hosting
 * report view model, so the report can run only with a chosen area and a start strictly before the
 * end.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.View.Interfaces;
using Prism.Regions;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Reporting.ViewModels
{
    /// <summary>
    /// Parameter view of Area History: one area and a time range.
    /// </summary>
    public class AreaDetailParameterViewModel : BaseDynamicParameterViewModel
    {
        private readonly ISimpleGetDataAccess<Area> _areaDataAccess;

        private IReadOnlyList<Area> _areaCollection = new List<Area>();
        private short? _selectedAreaId;
        /// <summary>
        /// The default window runs from one day before construction to one day after it, 48 hours
        /// in all, so the range is valid as soon as an area is selected.
        /// </summary>
        private DateTime _startTimestamp = DateTime.Now.AddDays(-1);
        private DateTime _endTimestamp = DateTime.Now.AddDays(1);

        public AreaDetailParameterViewModel(ILogger logger, IDesktopAlertService alertService, ISimpleGetDataAccess<Area> areaDataAccess)
            : base(logger, alertService)
        {
            _areaDataAccess = areaDataAccess ?? throw new ArgumentNullException(nameof(areaDataAccess));

            // Valid once an area is chosen and start is strictly before end; the values are keyed
            // as AreaDetailViewModel reads them.
            CanExecuteObservable = this.WhenAnyValue(x => x.SelectedAreaId, x => x.StartTimestamp, x => x.EndTimestamp,
                (areaId, start, end) => new Tuple<bool, IDictionary<string, object>>(areaId.HasValue && start < end,
                    new Dictionary<string, object>
                    {
                        {InputReportParameters.AreaId, areaId},
                        {InputReportParameters.StartTimestamp, start},
                        {InputReportParameters.EndTimestamp, end}
                    }));
        }

        /// <summary>
        /// Assigned once in the constructor; the getter returns the same observable on every read.
        /// </summary>
        public override IObservable<Tuple<bool, IDictionary<string, object>>> CanExecuteObservable { get; }

        protected override async Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            // The base sets initialized only after a call has succeeded, so areas load once, and a
            // load that failed is retried on the next navigation.
            if (initialized) return;

            var areas = await _areaDataAccess.GetAsync();
            AreaCollection = areas.OrderBy(x => x.AreaDesc).ToList();
            // With no areas this sets null, and the validity flag stays false.
            SelectedAreaId = AreaCollection.FirstOrDefault()?.AreaId;
        }

        public IReadOnlyList<Area> AreaCollection
        {
            get => _areaCollection;
            set => this.RaiseAndSetIfChanged(ref _areaCollection, value);
        }

        public short? SelectedAreaId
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
    }
}
