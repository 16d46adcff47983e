/*
 * Lists areas and previews a correlation report for one of them as a set of dynamic rows. On first
 * navigation the areas are loaded, sorted by description, and the first one is preselected. The
 * preview command can run only while an area is selected and the start time is before the end
 * time. It fetches correlation records for the chosen area and time window, groups them by route
 * timestamp, and flattens each group into one dictionary-backed row. The busy indicator stays up
 * for the whole fetch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.Interfaces.Model.Report;
using RallaRex.Interfaces;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using Prism.Regions;
using ReactiveUI;
using ReactiveUI.Legacy;
using Serilog;

namespace RallaRex.Module.Reporting.ViewModels
{
    public class CorrelationReportViewModel : ReactiveScreen
    {
        #region Private Variables
        private readonly RallaRex.Database.Interfaces.ISimpleGetDataAccess<Area> _areaDataAccess;
        private readonly ICorrelationDataAccess _correlationDataAccess;
        /// <summary>
        /// The default window runs from one day before construction to one day after it, so the
        /// start-before-end check passes right away.
        /// </summary>
        private DateTime _startTimestamp = DateTime.Now.AddDays(-1);
        private DateTime _endTimestamp = DateTime.Now.AddDays(1);
        private Area _selectedArea;
        private ReactiveList<Area> _areas = new ReactiveList<Area>();
        private ReactiveList<DynamicRow> _dynamicRows = new ReactiveList<DynamicRow>();
        #endregion
        #region Constructor

        public CorrelationReportViewModel(RallaRex.Database.Interfaces.ISimpleGetDataAccess<Area> areaDataAccess
                                     , ICorrelationDataAccess correlationDataAccess
                                     , ILogger logger
                                     , IDialogService dialogService
                                     , IDesktopAlertService desktopAlertService)
            : base("Correlation Report (Dynamic)"
                 , logger
                 , dialogService
                 , desktopAlertService)
        {
            _areaDataAccess = areaDataAccess ?? throw new ArgumentNullException(nameof(areaDataAccess));
            _correlationDataAccess = correlationDataAccess ?? throw new ArgumentNullException(nameof(correlationDataAccess));
            // The can-execute observable is re-evaluated whenever any of the three properties
            // changes. Equal timestamps or a null area disable the command, and the area is null
            // until Load has finished or when no areas exist.
            PreviewCommand = ReactiveCommand.CreateFromTask(Preview
                                                          , this.WhenAnyValue(x => x.SelectedArea
                                                                                    , x => x.StartTimestamp
                                                                                    , x => x.EndTimestamp
                                                                                    , (area, s, e) => area != null && s < e));
        }


        #endregion

        #region Command
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> PreviewCommand { get; }
        #endregion

        #region Methods
        private async Task Preview()
        {
            SetBusy("Working...");
            // RemoveBusy sits in a finally block so the busy state clears even when the data
            // access throws. The exception still reaches the command.
            try
            {
                // Each distinct RouteTimestamp becomes one row, with groups in the order their
                // timestamps first appear in the result. Select is lazy and only runs when the new
                // list enumerates it.
                var rows = (await _correlationDataAccess.Execute(SelectedArea.AreaId
                                                              , StartTimestamp
                                                              , EndTimestamp))
                          .GroupBy(x => x.RouteTimestamp)
                          .Select(CreateDynamicRows);
                // Assigning a new list, rather than changing the old one, raises the property
                // change for DynamicRows.
                DynamicRows = new ReactiveList<DynamicRow>(rows);
            }
            finally
            {
                RemoveBusy();
            }
        }

        /// <summary>
        /// Header fields come from the first record after sorting by SeqOrder and then StdCharName.
        /// Every record then adds four entries under its own key. For example, OperationDesc "OP10"
        /// and StdCharName "width" give the value key "OP10|WIDTH", plus the CharStatus,
        /// HighLimitValue and LowLimitValue keys with "_OP10|WIDTH" appended. If two records in a
        /// group produce the same key, Dictionary.Add throws ArgumentException.
        /// </summary>
        private DynamicRow
            CreateDynamicRows(IGrouping<DateTime, Database.Interfaces.Model.Report.Correlation> correlation)
        {
            // A group from GroupBy is never empty, so the first iteration always creates the
            // dictionary before it is returned.
            IDictionary<string, object> dictionary = null;
            foreach (var row in correlation.OrderBy(x => x.SeqOrder)
                                      .ThenBy(x => x.StdCharName))
            {
                if (dictionary == null)
                {
                    dictionary = new Dictionary<string, object>
                        {
                            { ReportConstants.Timestamp, row.RouteTimestamp },
                            { ReportConstants.SerialNumber, row.SerialNumber },
                            { ReportConstants.PartDescription, row.PartDesc },
                            { ReportConstants.Status, row.CycleStatus }
                        };
                }

                // Upper-casing means characteristic names that differ only in case map to the same
                // key.
                var key = row.OperationDesc + "|" + row.StdCharName.ToUpper();
                dictionary.Add(ReportConstants.CharStatus + "_" + key, row.CharStatus);
                // A limit is rounded to StdCharPrecision decimal places, for example 12.3456 at
                // precision 2 gives 12.35. A missing limit is stored as null.
                dictionary.Add(ReportConstants.HighLimitValue + "_" + key,row.HighLimitValue.HasValue ? Math.Round(row.HighLimitValue.Value, row.StdCharPrecision) : row.HighLimitValue);
                dictionary.Add(ReportConstants.LowLimitValue + "_" + key,row.LowLimitValue.HasValue ? Math.Round(row.LowLimitValue.Value, row.StdCharPrecision) : row.LowLimitValue);
                dictionary.Add(key, Math.Round(row.NumericValue, row.StdCharPrecision));
            }

            return new DynamicRow(dictionary);
        }

        protected override Task OnNavigatedTo(NavigationContext navigationContext
                                            , bool initialized)
        {
            // Load runs only on the first navigation. Later visits keep the existing area list and
            // selection.
            return initialized
                ? Task.CompletedTask
                : Load();
        }

        private async Task Load()
        {
            var areas = await _areaDataAccess.GetAsync();
            Areas = new ReactiveList<Area>(areas.OrderBy(x => x.AreaDesc));
            // With no areas this is null, which leaves the preview command disabled.
            SelectedArea = Areas.FirstOrDefault();
        }
        #endregion

        #region Properties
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

        public ReactiveList<Area> Areas
        {
            get => _areas;
            set => this.RaiseAndSetIfChanged(ref _areas, value);
        }

        public Area SelectedArea
        {
            get => _selectedArea;
            set => this.RaiseAndSetIfChanged(ref _selectedArea, value);
        }

        public ReactiveList<DynamicRow> DynamicRows
        {
            get => _dynamicRows;
            set => this.RaiseAndSetIfChanged(ref _dynamicRows, value);
        }


        #endregion
    }
}
