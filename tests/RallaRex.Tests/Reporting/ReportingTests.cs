/*
 * Tests the reporting module: the area history parameters screen that enables the report run, the
 * detail screen that loads rows for the chosen area and time range, and the row builder that turns
 * query records into one dynamic row per cycle. It also tests DynamicRow itself and how the report
 * manager names report classes. Parameters pass between screens through Prism navigation contexts
 * built by Context. View models that load in the background are awaited by polling with Until. The
 * Alerts class records the exceptions given to the desktop alert service and is also used by
 * FileTemplateTests.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows.Input;
using Prism.Regions;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.Interfaces.Model.Report;
using RallaRex.Interfaces;
using RallaRex.Module.Reporting;
using RallaRex.Module.Reporting.ViewModels;
using RallaRex.Tests.PollingInfrastructure;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;
using Serilog.Core;
using Telerik.Reporting;
using Telerik.ReportViewer.Wpf;
using Xunit;

namespace RallaRex.Tests.Reporting
{
    public class ReportingTests
    {
        /// <summary>
        /// A fixed reference time, so cycle timestamps and report ranges compare exactly.
        /// </summary>
        private static readonly DateTime Noon = new DateTime(2026, 12, 13, 12, 0, 0);

        [Fact]
        public async Task Area_history_parameters_enable_the_run_and_the_report_builds_rows_from_the_query()
        {
            var alerts = new Alerts();
            var report = new DynamicReportViewModel(Logger.None, Recorder.Create<IDialogService>().Proxy, alerts);
            var parameters = new AreaDetailParameterViewModel(Logger.None, alerts, new Areas());
            ICommand run = report.NavigateReportCommand;
            // Before any parameters are supplied, the run command is disabled.
            Assert.False(run.CanExecute(typeof(object)));

            // Handing the report view model to the parameters screen links the two; the screen
            // then loads the areas in the background and selects one.
            parameters.OnNavigatedTo(Context(DynamicReportParameters.ReportViewModel, report));
            // Assembly sorts before Welding, so its id, 2, is the one selected.
            await Until(() => parameters.SelectedAreaId == 2);
            // Areas are sorted by description, the first one chosen.
            Assert.Equal(new[] { "Assembly", "Welding" }, parameters.AreaCollection.Select(x => x.AreaDesc));
            Assert.True(run.CanExecute(typeof(object)));
            // A range whose end equals its start disables the run.
            parameters.EndTimestamp = parameters.StartTimestamp;
            Assert.False(run.CanExecute(typeof(object)));
            parameters.StartTimestamp = Noon.AddHours(-1);
            parameters.EndTimestamp = Noon;

            var data = new AreaDetails(() => new[] { Detail(7, "Bore", 1) });
            var detail = new AreaDetailViewModel(Logger.None, alerts, data);
            // The detail screen reads its parameters from the report's dictionary, which the
            // parameters screen filled.
            detail.OnNavigatedTo(Context(DynamicReportParameters.ReportParameterDictionary, report.ReportParameterDictionary));
            await Until(() => detail.Collection.Count == 1);

            // The query received the selected area id and the exact range set above.
            Assert.Equal(((short)2, Noon.AddHours(-1), Noon), data.Calls.Single());
            Assert.Equal("SN-7", detail.Collection[0][ReportConstants.SerialNumber]);
            Assert.Empty(alerts.Errors);
        }

        [Fact]
        public async Task A_failed_report_load_is_shown_as_an_alert_and_the_next_navigation_loads_again()
        {
            var alerts = new Alerts();
            var fail = true;
            // The flag is read on each call, so clearing it later makes the next load succeed.
            var data = new AreaDetails(() => fail ? throw new InvalidOperationException("offline") : new AreaDetail[0]);
            var detail = new AreaDetailViewModel(Logger.None, alerts, data);
            var context = Context(DynamicReportParameters.ReportParameterDictionary, new Dictionary<string, object>
            {
                { InputReportParameters.AreaId, (short)1 }, { InputReportParameters.StartTimestamp, Noon }, { InputReportParameters.EndTimestamp, Noon }
            });

            detail.OnNavigatedTo(context);
            // IsBusy clears when a load ends, whether it failed or succeeded.
            await Until(() => !detail.IsBusy);
            fail = false;
            detail.OnNavigatedTo(context);
            await Until(() => !detail.IsBusy);
            detail.OnNavigatedTo(context);
            await Until(() => !detail.IsBusy);

            Assert.Equal("offline", alerts.Errors.Single().Message);
            // Loaded again after the failure, but only once after a success.
            Assert.Equal(2, data.Calls.Count);
        }

        [Fact]
        public void Area_history_rows_hold_one_cycle_each_with_every_characteristic()
        {
            // Four records for three cycles, given out of order; cycle 3's record names no
            // characteristic.
            var rows = AreaDetailViewModel.CreateRows(new[]
            {
                Detail(2, "Bore", 1, high: 10.456m, low: 9.544m),
                Detail(2, "Depth", 0, charStatus: 'X'),
                Detail(1, "Bore", -1, high: 10.456m),
                Detail(3, null, -1),
            });

            // Rows come out ordered by cycle, one per serial number.
            Assert.Equal(new object[] { "SN-1", "SN-2", "SN-3" }, rows.Select(x => x[ReportConstants.SerialNumber]));
            var second = rows[1];
            Assert.Equal(new object[] { "Area 2", "SN-2", "Part 2", Noon.AddMinutes(2), 'A' },
                new[] { ReportConstants.AreaDescription, ReportConstants.SerialNumber, ReportConstants.PartDescription, ReportConstants.Timestamp, ReportConstants.Status }.Select(k => second[k]));
            Assert.Equal("Bore 2", second["Bore"]);
            Assert.Equal('X', second[ReportConstants.CharStatus + "_Depth"]);
            // Precision 1 rounds 10.456 to 10.5 and 9.544 to 9.5.
            Assert.Equal(10.5m, second[ReportConstants.HighLimitValue + "_Bore"]);
            Assert.Equal(9.5m, second[ReportConstants.LowLimitValue + "_Bore"]);
            // Unrounded without a precision; null where the cycle lacks the characteristic.
            Assert.Equal(10.456m, rows[0][ReportConstants.HighLimitValue + "_Bore"]);
            Assert.Null(rows[0]["Depth"]);
            // Every row has the same columns, so a cycle without a characteristic still has its
            // keys, holding null.
            Assert.All(rows, row => Assert.Equal(rows[1].GetDynamicMemberNames(), row.GetDynamicMemberNames()));
            // Cycle 3's record names no characteristic, so its Bore status is null.
            Assert.Null(rows[2][ReportConstants.CharStatus + "_Bore"]);
        }

        [Fact]
        public void Dynamic_rows_read_their_columns_and_announce_changes()
        {
            var row = new DynamicRow(new Dictionary<string, object> { { "A", 1 } });
            var changed = new List<string>();
            row.PropertyChanged += (s, e) => changed.Add(e.PropertyName);
            var same = new object();

            // Assigning the same object a second time raises no second change; assigning to a new
            // key adds the column and announces it.
            row["A"] = same;
            row["A"] = same;
            row["B"] = 2;

            Assert.Equal(new[] { "A", "B" }, row.GetDynamicMemberNames());
            Assert.Same(same, row["A"]);
            // An unknown column reads as null instead of throwing.
            Assert.Null(row["missing"]);
            Assert.Equal(new[] { "A", "B" }, changed);
        }

        [Fact]
        public void Report_classes_give_menu_names_under_their_category()
        {
            // Both constructor arguments are null; only the private naming methods are called.
            var manager = new ReportManager(null, null);
            Func<Type, ReportInfo> info = t => (ReportInfo)Invoke(manager, "CreateReportInfo", t);
            Func<Type, bool> valid = t => (bool)Invoke(manager, "IsValidReportType", t);

            var quality = info(typeof(QualitySummaryReport));
            // With a Category attribute, the name becomes Quality.Summary Report while the display
            // name keeps all three words, the description gains a final period, and with no
            // ZoomMode attribute the zoom is Percent.
            Assert.Equal(("Quality.Summary Report", "Quality Summary Report", "Daily figures.", ZoomMode.Percent),
                (quality.Name, quality.DisplayName, quality.Description, quality.ZoomMode));
            var plain = info(typeof(pdfReport));
            // With no Category attribute, name and display name match and the class name's first
            // letter is capitalized; the empty description becomes a lone period, and the zoom
            // comes from the attribute.
            Assert.Equal(("Pdf Report", "Pdf Report", ".", ZoomMode.PageWidth), (plain.Name, plain.DisplayName, plain.Description, plain.ZoomMode));
            // Only the concrete, browsable report class counts as valid; object fails because it
            // is not a report.
            Assert.Equal(new[] { true, false, false, false },
                new[] { typeof(pdfReport), typeof(HiddenReport), typeof(AbstractReport), typeof(object) }.Select(valid));
        }

        private static object Invoke(object target, string method, Type argument)
        {
            // Looks the method up by name among the non-public instance methods and calls it with
            // one argument.
            return target.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(target, new object[] { argument });
        }

        private static AreaDetail Detail(int cycle, string characteristic, int precision, decimal? high = null, decimal? low = null, char? charStatus = 'A')
        {
            return new AreaDetail
            {
                CycleId = cycle, AreaDesc = "Area " + cycle, PartDesc = "Part " + cycle, SerialNumber = "SN-" + cycle,
                CycleTimestamp = Noon.AddMinutes(cycle), CycleStatus = 'A', StdCharDesc = characteristic, CharStatus = charStatus,
                QualityValue = characteristic + " " + cycle, HighLimitValue = high, LowLimitValue = low,
                StdCharPrecision = precision < 0 ? (byte?)null : (byte)precision
            };
        }

        private static NavigationContext Context(string key, object value)
        {
            // A relative Report URI with one parameter and no navigation service.
            return new NavigationContext(null, new Uri("Report", UriKind.Relative), new NavigationParameters { { key, value } });
        }

        private static async Task Until(Func<bool> condition)
        {
            // Polls every 10 ms for up to 200 tries, about two seconds; the final assert makes a
            // timeout fail the test.
            for (var i = 0; i < 200 && !condition(); i++)
            {
                await Task.Delay(10);
            }

            Assert.True(condition());
        }

        [Category("Quality")]
        [Description("Daily figures")]
        private class QualitySummaryReport : IReportDocument
        {
        }

        [ZoomMode(ZoomMode.PageWidth)]
        private class pdfReport : IReportDocument
        {
        }

        [Browsable(false)]
        private class HiddenReport : IReportDocument
        {
        }

        private abstract class AbstractReport : IReportDocument
        {
        }

        /// <summary>
        /// Only the parameterless GetAsync returns data and every other read throws, so the
        /// parameters screen must load its areas through that one method.
        /// </summary>
        private class Areas : ISimpleGetDataAccess<Area>
        {
            public IEnumerable<Area> Get() => throw new NotSupportedException();

            public IEnumerable<Area> Get(string sql, object parameters) => throw new NotSupportedException();

            public Task<IEnumerable<Area>> GetAsync(string sql, object parameters) => throw new NotSupportedException();

            public Task<IEnumerable<Area>> GetAsync() => Task.FromResult<IEnumerable<Area>>(new[]
            {
                new Area { AreaId = 1, AreaDesc = "Welding" }, new Area { AreaId = 2, AreaDesc = "Assembly" }
            });
        }

        private class AreaDetails : IAreaDetailDataAccess
        {
            private readonly Func<IEnumerable<AreaDetail>> _result;

            public AreaDetails(Func<IEnumerable<AreaDetail>> result) => _result = result;

            public List<(short, DateTime, DateTime)> Calls { get; } = new List<(short, DateTime, DateTime)>();

            public async Task<IEnumerable<AreaDetail>> Execute(short areaId, DateTime startTimestamp, DateTime endTimestamp)
            {
                // The call is recorded before the result is produced, so a failing load is counted
                // too.
                Calls.Add((areaId, startTimestamp, endTimestamp));
                // Yielding makes the load finish asynchronously, so an exception from _result
                // faults the returned task instead of being thrown from the call.
                await Task.Yield();
                return _result();
            }
        }

        /// <summary>
        /// Records each exception passed to the alert service; every other member throws, so any
        /// other kind of alert fails the test.
        /// </summary>
        internal class Alerts : IDesktopAlertService
        {
            public List<Exception> Errors { get; } = new List<Exception>();

            public void AddDesktopAlert(string header, object content, string icon = "", ICommand command = null) => throw new NotSupportedException();

            public void AddDesktopAlert(Exception exception, bool log = false) => Errors.Add(exception);

            public void PositionChanged(WindowSettings windowSettings) => throw new NotSupportedException();
        }
    }
}
