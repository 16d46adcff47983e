/*
 * Tests the teardown routing and measurement row wrappers, the Ordinal extension used for reject
 * counts, and how SettingsService stores TeardownSettings. The Routing helper builds a fixed
 * routing row in which only the cycle status and the routable and skipable flags vary, so each
 * check isolates one input. The settings test writes a uniquely named file under the shared
 * application data folder and deletes it in finally.
 */
using System;
using System.IO;
using RallaRex.Database.Interfaces.Enums;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Database.Interfaces.Model.Quality;
using RallaRex.Infrastructure;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.Module.Teardown;
using RallaRex.Module.Teardown.ViewModels.Wrappers;
using Unity;
using Xunit;

namespace RallaRex.Tests.Teardown
{
    public class TeardownTests
    {
        private static RoutingOverride Routing(RoutingCycleStatus status, bool routable, bool skipable) => new RoutingOverride
        {
            CycleId = 3, AreaId = 4, AreaDesc = "Press", SerialNumber = "SN1", RouteEnforcement = RoutingEnforcement.R,
            RoutingCycleStatus = status, AnalyticsCycleStatus = RoutingCycleStatus.X, Attempt = 2, AttemptsRemaining = 1,
            IsTeardownRoutable = routable, IsTeardownSkipable = skipable, SeqOrder = 5,
        };

        [Fact]
        public void Routing_row_allows_a_skip_only_in_process_and_locks_areas_that_cannot_take_the_part_back()
        {
            Assert.True(new RoutingOverrideViewModelWrapper(Routing(RoutingCycleStatus.I, true, true)).IsSkipAllowed);
            Assert.False(new RoutingOverrideViewModelWrapper(Routing(RoutingCycleStatus.X, true, true)).IsSkipAllowed);
            Assert.False(new RoutingOverrideViewModelWrapper(Routing(RoutingCycleStatus.I, true, false)).IsSkipAllowed);
            Assert.True(new RoutingOverrideViewModelWrapper(Routing(RoutingCycleStatus.I, false, true)).IsReadOnly);

            var row = new RoutingOverrideViewModelWrapper(Routing(RoutingCycleStatus.X, true, false));
            Assert.False(row.IsReadOnly);
            Assert.False(row.IsDirty);
            // Changing the status marks the row dirty; GetModel returns the new status together
            // with the loaded fields unchanged.
            row.RoutingCycleStatus = RoutingCycleStatus.R;
            Assert.True(row.IsDirty);

            var model = row.GetModel();
            Assert.Equal((3, RoutingCycleStatus.R, RoutingCycleStatus.X, RoutingEnforcement.R), (model.CycleId.Value, model.RoutingCycleStatus.Value, model.AnalyticsCycleStatus.Value, model.RouteEnforcement));
            Assert.Equal((true, false, (short)5, 1), (model.IsTeardownRoutable, model.IsTeardownSkipable, model.SeqOrder, model.AttemptsRemaining));
        }

        [Fact]
        public void Measurement_row_places_its_value_between_the_limits_only_when_both_are_set()
        {
            var row = new DataOverrideViewModelWrapper(new DataOverride { HighLimitValue = 10m, LowLimitValue = 0m, NumericValue = 2.5m });
            // With low 0 and high 10, a value of 2.5 gives 0.25 and 7.5 gives 0.75, compared to
            // six decimal places.
            Assert.Equal(0.25, row.Percentage.Value, 6);

            row.NumericValue = 7.5m;
            Assert.Equal(0.75, row.Percentage.Value, 6);

            // With the high limit cleared Percentage becomes null.
            row.HighLimit = null;
            Assert.Null(row.Percentage);
        }

        /// <summary>
        /// 11 and 112 take th while 22 takes nd, so numbers ending in 11 to 13 are handled apart
        /// from their last digit.
        /// </summary>
        [Theory]
        [InlineData(1, "1st")]
        [InlineData(2, "2nd")]
        [InlineData(3, "3rd")]
        [InlineData(11, "11th")]
        [InlineData(22, "22nd")]
        [InlineData(112, "112th")]
        public void Reject_count_gets_its_english_ordinal(int count, string expected)
        {
            Assert.Equal(expected, count.Ordinal());
        }

        [Fact]
        public void Teardown_column_settings_are_written_with_only_the_operation_column_hidden_and_read_back()
        {
            // Built with the real directory, file and path wrappers, so this test reads and writes
            // the disk.
            var settings = new SettingsService(Serilog.Core.Logger.None, new DirectoryWrapper(), new FileWrapper(), new PathWrapper(),
                new JsonSettings(new UnityContractResolver(new UnityContainer())));
            var fileName = "teardown-" + Guid.NewGuid().ToString("N") + ".json";
            var path = Path.Combine(FolderNames.SharedApplicationDataPath, fileName);
            try
            {
                // Getting a file that does not exist creates it with defaults: every column
                // visible except Operation.
                var defaults = settings.Get<TeardownSettings>(fileName);
                Assert.True(File.Exists(path));
                Assert.False(defaults.IsOperationColumnVisible);
                Assert.True(defaults.IsSerialNumberColumnVisible && defaults.IsAreaColumnVisible && defaults.IsRoutingEnforcementColumnVisible
                    && defaults.IsCycleStartTimestampColumnVisible && defaults.IsCycleEndTimestampColumnVisible && defaults.IsRoutingCycleStatusColumnVisible
                    && defaults.IsAttemptColumnVisible && defaults.IsAttemptsRemainingColumnVisible && defaults.IsRejectReasonColumnVisible);

                // Saved values come back through Get; this object shows Operation and hides
                // RejectReason.
                settings.Save(fileName, new TeardownSettings { IsOperationColumnVisible = true, IsRejectReasonColumnVisible = false });
                var saved = settings.Get<TeardownSettings>(fileName);
                Assert.True(saved.IsOperationColumnVisible);
                Assert.False(saved.IsRejectReasonColumnVisible);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
