/*
 * Tests the Quality module's row wrappers and identifier status screen against two small fakes
 * defined at the end of the class. RecordingDb records each SQL call with its parameters and
 * command type and hands back a fixed Result, so the upload test can check both the serial-number
 * lookup the row runs when built and the stored procedure its Save runs. RoutingRows returns the
 * routing rows for one identifier, logs every identifier asked for, and can hold back one
 * identifier's answer until Release completes, which lets the last test overlap two navigations.
 * The culture test swaps the thread culture and restores it in finally so later tests are not
 * affected.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using Dapper;
using Prism.Regions;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Enums;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Database.Interfaces.Model.Quality;
using RallaRex.Module.Quality.ViewModels;
using RallaRex.Module.Quality.ViewModels.Wrappers;
using Xunit;

namespace RallaRex.Tests.Quality
{
    public class QualityTests
    {
        [Fact]
        public async Task Upload_row_is_supported_only_for_the_chosen_extension_and_saves_the_file_bytes()
        {
            // The file name without extension is what the row looks up as a serial number (see the
            // @SerialNumber check below); the GUID keeps repeated or parallel runs from colliding,
            // and the .csv extension is what Supported is matched against.
            var path = Path.Combine(Path.GetTempPath(), "SN-" + Guid.NewGuid().ToString("N") + ".csv");
            File.WriteAllBytes(path, new byte[] { 1, 2, 3 });
            try
            {
                // The lookup gets 11 back, so this row counts as found; a RecordingDb with no
                // Result returns null instead, which the row reports as not found.
                var database = new RecordingDb { Result = 11 };
                // The chosen extension starts unset; the row reacts to each value pushed here, so
                // Supported changes without building a new row.
                var extension = new BehaviorSubject<string>(null);
                var row = new CollectedFileUploadViewModelWrapper(database, extension, path);

                // Building the row runs exactly one lookup, before any extension has been chosen.
                Assert.Equal("SELECT SerialNumberId FROM Core.SerialNumber WHERE SerialNumber = @SerialNumber", database.Calls.Single().Sql);
                Assert.True(row.Found);
                Assert.False(row.Supported);
                // The match is case-sensitive: upper-case CSV does not match the file's lower-case
                // extension, while csv does.
                extension.OnNext("CSV");
                Assert.False(row.Supported);
                extension.OnNext("csv");
                Assert.True(row.Supported);
                Assert.False(new CollectedFileUploadViewModelWrapper(new RecordingDb(), extension, path).Found);

                // Saving under an extension other than the file's own throws
                // ArgumentOutOfRangeException.
                await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => row.Save("Measurements", "txt"));
                await row.Save("Measurements", "csv");
                // The latest recorded call comes from Save: a stored procedure whose
                // DynamicParameters carry the serial number and the file's raw bytes.
                var (sql, parameters, commandType) = database.Calls.Last();
                Assert.Equal(("Quality.InsertCollectedFileWrapper", CommandType.StoredProcedure), (sql, commandType));
                Assert.Equal(Path.GetFileNameWithoutExtension(path), ((DynamicParameters)parameters).Get<string>("@SerialNumber"));
                Assert.Equal(new byte[] { 1, 2, 3 }, ((DynamicParameters)parameters).Get<byte[]>("@FileBinary"));
            }
            finally
            {
                // Runs even when an assertion fails, so no temp file is left behind.
                File.Delete(path);
            }
        }

        [Fact]
        public void Data_override_row_locks_fields_loaded_empty_and_saves_its_edits()
        {
            // Fields left empty in the model (CycleCount and LowLimitValue here) load as
            // read-only, while fields given a value stay editable.
            var row = new DataOverrideViewModelWrapper(new DataOverride { CycleId = 7, CharStatus = CharStatus.X, ProgramNumber = 2, HighLimitValue = 5m, NumericValue = 6m });

            Assert.False(row.IsCharStatusReadOnly);
            Assert.False(row.IsProgramNumberReadOnly);
            Assert.True(row.IsCycleCountReadOnly);
            Assert.True(row.IsLowLimitValueReadOnly);
            Assert.False(row.IsDirty);

            // Any edit marks the row dirty; clearing ProgramNumber afterwards does not lock it, so
            // the read-only flags follow the loaded values, not the current ones.
            row.CharStatus = CharStatus.A;
            row.NumericValue = 4m;
            row.ProgramNumber = null;

            Assert.True(row.IsDirty);
            Assert.False(row.IsProgramNumberReadOnly);
            // GetModel writes the edits back: CycleId 7 is kept, CharStatus becomes A,
            // NumericValue 4 and ProgramNumber null.
            var model = row.GetModel();
            Assert.Equal((7, CharStatus.A, 4m, (byte?)null), (model.CycleId, model.CharStatus.Value, model.NumericValue, model.ProgramNumber));
        }

        [Fact]
        public void Numeric_marriage_value_reads_the_same_text_in_every_culture()
        {
            // Kept so finally can restore it; de-DE uses a comma as decimal separator, so it shows
            // whether the numeric value is formatted with the thread culture.
            var culture = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var numeric = new SecondaryOverrideViewModelWrapper(new NumericStdCharSerialNumber { StdCharValue = 12.5m });
                var text = new SecondaryOverrideViewModelWrapper(new TextStdCharSerialNumber { StdCharValue = "12,5" });

                // The decimal is formatted with a point even under de-DE, while a text value
                // passes through exactly as stored.
                Assert.Equal("12.5", numeric.StdCharValue);
                Assert.Equal("12,5", text.StdCharValue);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Identifier_status_shows_the_latest_started_cycle_of_the_navigated_identifier()
        {
            // Three SN1 rows, two with start times and one without; the one with the later start
            // (area Test, status X) is expected to win, and the row with no start time is not
            // picked.
            var routing = new RoutingRows(
                new RoutingOverride { SerialNumber = "SN1", AreaDesc = "Press", RoutingCycleStatus = RoutingCycleStatus.A, CycleStartTimestamp = new DateTime(2026, 1, 1) },
                new RoutingOverride { SerialNumber = "SN1", AreaDesc = "Test", RoutingCycleStatus = RoutingCycleStatus.X, CycleStartTimestamp = new DateTime(2026, 1, 2) },
                new RoutingOverride { SerialNumber = "SN1", AreaDesc = "Pack" });
            var status = new IdentifierStatusViewModel(Serilog.Core.Logger.None, routing);

            // The identifier arrives as the Identifier navigation parameter, and routing is asked
            // for it once.
            status.OnNavigatedTo(new NavigationContext(null, new Uri("IdentifierStatusView", UriKind.Relative), new NavigationParameters { { "Identifier", "SN1" } }));

            Assert.Equal("SN1", routing.Asked.Single());
            Assert.Equal(("SN1", "Test", RoutingCycleStatus.X), (status.SerialNumber, status.LastAreaDesc, status.LastCycleStatus.Value));
            Assert.Equal(new DateTime(2026, 1, 2), status.LastCycleTimestamp);

            // A whitespace-only identifier starts no query, as Asked still holds one entry, and
            // clears the shown area and status.
            status.OnNavigatedTo(new NavigationContext(null, new Uri("IdentifierStatusView", UriKind.Relative), new NavigationParameters { { "Identifier", " " } }));
            Assert.Single(routing.Asked);
            Assert.Equal(string.Empty, status.LastAreaDesc);
            Assert.Null(status.LastCycleStatus);
        }

        [Fact]
        public async Task Identifier_status_shows_the_identifier_navigated_to_while_another_one_loads()
        {
            // SN1's answer is held until Release completes, so the SN2 navigation finishes first;
            // the late SN1 answer must not then overwrite SN2.
            var routing = new RoutingRows(
                new RoutingOverride { SerialNumber = "SN1", AreaDesc = "Press", CycleStartTimestamp = new DateTime(2026, 1, 1) },
                new RoutingOverride { SerialNumber = "SN2", AreaDesc = "Test", CycleStartTimestamp = new DateTime(2026, 1, 2) }) { Held = "SN1" };
            var status = new IdentifierStatusViewModel(Serilog.Core.Logger.None, routing);

            status.OnNavigatedTo(new NavigationContext(null, new Uri("IdentifierStatusView", UriKind.Relative), new NavigationParameters { { "Identifier", "SN1" } }));
            status.OnNavigatedTo(new NavigationContext(null, new Uri("IdentifierStatusView", UriKind.Relative), new NavigationParameters { { "Identifier", "SN2" } }));
            // Completing Release lets the held SN1 lookup finish; the delay gives its continuation
            // time to run before the checks.
            routing.Release.SetResult(true);
            await Task.Delay(200);

            Assert.Equal(new[] { "SN1", "SN2" }, routing.Asked);
            Assert.Equal(("SN2", "Test"), (status.SerialNumber, status.LastAreaDesc));
        }

        /// <summary>
        /// Records each SingleOrDefaultAsync and ExecuteAsync call in order; QueryAsync throws, so
        /// a test fails at once if the code under test calls it.
        /// </summary>
        private sealed class RecordingDb : IDbService
        {
            public object Result { get; set; }

            public List<(string Sql, object Parameters, CommandType CommandType)> Calls { get; } = new List<(string, object, CommandType)>();

            public Task<T> SingleOrDefaultAsync<T>(string sql, object parameters = null, CommandType commandType = CommandType.Text)
            {
                Calls.Add((sql, parameters, commandType));
                // The one shared Result is cast to whatever T the caller asks for, so it must fit
                // that type.
                return Task.FromResult((T)Result);
            }

            public Task<IEnumerable<T>> QueryAsync<T>(string sql, object parameters = null, CommandType commandType = CommandType.Text) => throw new NotSupportedException();

            public Task<int> ExecuteAsync(string sql, object parameters = null, CommandType commandType = CommandType.Text)
            {
                Calls.Add((sql, parameters, commandType));
                // Reports one affected row for every execute.
                return Task.FromResult(1);
            }
        }

        /// <summary>
        /// Holds its rows fixed and answers GetTask with those whose SerialNumber equals the
        /// identifier; SaveTask throws.
        /// </summary>
        private sealed class RoutingRows : IRoutingOverrideDataAccess
        {
            private readonly RoutingOverride[] _rows;

            public RoutingRows(params RoutingOverride[] rows) => _rows = rows;

            public List<string> Asked { get; } = new List<string>();

            /// <summary>The identifier whose rows are held back until Release is set.</summary>
            public string Held { get; set; }

            /// <summary>
            /// A single completion source: completing it releases every held call at once.
            /// </summary>
            public TaskCompletionSource<bool> Release { get; } = new TaskCompletionSource<bool>();

            public async Task<IEnumerable<RoutingOverride>> GetTask(string identifier)
            {
                // Recorded before any wait, so Asked shows the order of calls even for a held
                // lookup.
                Asked.Add(identifier);
                if (identifier == Held)
                {
                    await Release.Task;
                }

                return _rows.Where(x => x.SerialNumber == identifier);
            }

            public Task SaveTask(RoutingOverride obj) => throw new NotSupportedException();
        }
    }
}
