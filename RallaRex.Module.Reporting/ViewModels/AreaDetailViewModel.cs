/*
 * Reads the area id and time range from the navigation parameter dictionary, queries the area
 * detail data access and turns its flat results into one grid row per cycle. The query returns a
 * row for each cycle and characteristic pair; CreateRows groups these by cycle and adds a value,
 * status and rounded high and low limit column for each characteristic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Report;
using RallaRex.View.Interfaces;
using Prism.Regions;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Reporting.ViewModels
{
    /// <summary>
    /// Area History: one grid row per cycle of the chosen area and time range, one column per
    /// characteristic.
    /// </summary>
    public class AreaDetailViewModel : BaseDynamicViewModel
    {
        private readonly IAreaDetailDataAccess _dataAccess;

        private IReadOnlyList<DynamicRow> _collection = new List<DynamicRow>();

        public AreaDetailViewModel(ILogger logger, IDesktopAlertService alertService, IAreaDetailDataAccess dataAccess)
            : base(logger, alertService)
        {
            _dataAccess = dataAccess ?? throw new ArgumentNullException(nameof(dataAccess));
        }

        protected override async Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            if (initialized) return;

            // The dictionary is the one built by AreaDetailParameterViewModel; the (short) cast
            // works because a short? with a value boxes as a plain short, and that view never
            // enables a run with a null area.
            var parameters = (IDictionary<string, object>)navigationContext.Parameters[DynamicReportParameters.ReportParameterDictionary];
            var details = await _dataAccess.Execute((short)parameters[InputReportParameters.AreaId],
                (DateTime)parameters[InputReportParameters.StartTimestamp],
                (DateTime)parameters[InputReportParameters.EndTimestamp]);

            // A new list is assigned, so the grid rebuilds its columns.
            Collection = CreateRows(details);
        }

        /// <summary>
        /// One row per cycle in time order. Every row holds every characteristic of the result
        /// (null where the cycle has none), because the grid takes its columns from the first row.
        /// </summary>
        public static IReadOnlyList<DynamicRow> CreateRows(IEnumerable<AreaDetail> details)
        {
            // Materialized once, because the results are read twice: for the characteristic list
            // and for the grouping.
            var list = details.ToList();
            // Null descriptions are skipped and the rest keep the order in which they first
            // appear, which becomes the column order.
            var characteristics = list.Select(x => x.StdCharDesc).Where(x => x != null).Distinct().ToList();

            // Cycles are ordered by the timestamp of each group's first row.
            return list.GroupBy(x => x.CycleId)
                .OrderBy(x => x.First().CycleTimestamp)
                .Select(cycle =>
                {
                    // Cycle-level columns are taken from the group's first row only.
                    var first = cycle.First();
                    var dictionary = new Dictionary<string, object>
                    {
                        {ReportConstants.AreaDescription, first.AreaDesc},
                        {ReportConstants.SerialNumber, first.SerialNumber},
                        {ReportConstants.PartDescription, first.PartDesc},
                        {ReportConstants.Timestamp, first.CycleTimestamp},
                        {ReportConstants.Status, first.CycleStatus}
                    };

                    foreach (var key in characteristics)
                    {
                        // If a cycle has several rows for one characteristic, only the first is
                        // used; if it has none, all four of that characteristic's columns get
                        // null.
                        var row = cycle.FirstOrDefault(x => x.StdCharDesc == key);
                        dictionary.Add(key, row?.QualityValue);
                        // Dictionary.Add throws on a repeated key, so a characteristic named like
                        // one of the fixed columns or a generated prefixed key would fail the
                        // whole result.
                        dictionary.Add(ReportConstants.CharStatus + "_" + key, row?.CharStatus);
                        dictionary.Add(ReportConstants.HighLimitValue + "_" + key, Round(row?.HighLimitValue, row?.StdCharPrecision));
                        dictionary.Add(ReportConstants.LowLimitValue + "_" + key, Round(row?.LowLimitValue, row?.StdCharPrecision));
                    }

                    return new DynamicRow(dictionary);
                })
                .ToList();
        }

        private static decimal? Round(decimal? value, byte? precision)
        {
            // Math.Round on a decimal rounds midpoints to even: 2.345 with precision 2 gives 2.34,
            // 12.3456 gives 12.35; when either value or precision is null, the value is returned
            // unrounded.
            return value.HasValue && precision.HasValue ? Math.Round(value.Value, precision.Value) : value;
        }

        public IReadOnlyList<DynamicRow> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }
    }
}
