/*
 * Tests how hub messages reach the stream services and, through them, the stream view models, with
 * RecordingHub pushing messages after Connect. Each service exposes a StreamObservable that the
 * view models subscribe to, and repeated messages for one area are expected to update a single
 * row. The dashboard test feeds fixed state replay rows from a database built by Stand.Of and runs
 * on the immediate scheduler, so results are ready as soon as the load command ends. The last test
 * drives TransformWithInlineUpdate directly on a source cache keyed by area name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData;
using RallaRex.Database.Interfaces;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using RallaRex.Module.Stream;
using RallaRex.Module.Stream.Services;
using RallaRex.Module.Stream.ViewModels;
using RallaRex.Tests.PollingModules;
using Xunit;

namespace RallaRex.Tests.Stream
{
    public class StreamTests
    {
        /// <summary>
        /// Builds a FisWriteEntity for SN1 and PN1 in the given area with the given accept and
        /// reject flags; the other positional arguments are fixed, and the mode test relies on them
        /// giving Prod true and Grr and Manual false.
        /// </summary>
        private static FisWriteEntity Fis(string area, bool accept, bool reject)
        {
            return new FisWriteEntity(area, "SN1", "PN1", accept, reject, 0, true, true, false, 0, false, false, false, false,
                true, false, false, false, false, false, false, false, false, false, false, false);
        }

        [Fact]
        public void StreamServices_TurnHubMessagesIntoTheirStreams()
        {
            var hub = new RecordingHub();
            var dataChanged = new DataChangedStreamService(hub);
            var fisWrite = new FisWriteStreamService(hub);
            var forcePosition = new ForcePositionStreamService(hub);
            // Before Connect the data-changed stream is empty and completes; otherwise
            // ToEnumerable would block here.
            Assert.Empty(dataChanged.StreamObservable.ToEnumerable());

            hub.Connect();
            var tags = new List<string>();
            var fis = new List<FisWriteEntity>();
            dataChanged.StreamObservable.Subscribe(x => tags.Add(x.Tag));
            fisWrite.StreamObservable.Subscribe(fis.Add);
            // One DataChanged message with two entities yields two tag notifications, in the order
            // sent.
            hub.Push<IEnumerable<DataChangedEntity>>("DataChanged", new[]
            {
                new DataChangedEntity("plc", "Tag1", DateTime.Now, 1),
                new DataChangedEntity("plc", "Tag2", DateTime.Now, 2)
            });
            hub.Event<FisWriteEntity>(HubNames.FisWriteHub, "Receive").OnNext(Fis("Area 1", true, false));

            Assert.Equal(new[] { "Tag1", "Tag2" }, tags);
            Assert.Equal("Area 1", Assert.Single(fis).AreaName);
            // The force-position stream only has to exist here; its rows are covered in a later
            // test.
            Assert.NotNull(forcePosition.StreamObservable);
        }

        [Fact]
        public void FactoryInformationStream_KeepsOneRowPerAreaWithAcceptAndReject()
        {
            var hub = new RecordingHub();
            var service = new FisWriteStreamService(hub);
            hub.Connect();
            // Built before any message is pushed, so it sees both.
            var viewModel = new FactoryInformationStreamViewModel(service, Serilog.Core.Logger.None, new DialogService(), new NoAlerts());

            hub.Event<FisWriteEntity>(HubNames.FisWriteHub, "Receive").OnNext(Fis("Area 1", true, false));
            hub.Event<FisWriteEntity>(HubNames.FisWriteHub, "Receive").OnNext(Fis("Area 1", false, true));

            // The second Area 1 message replaces the first, leaving one row with accept false and
            // reject true.
            var row = Assert.Single(viewModel.Collection);
            Assert.False(row.Accept);
            Assert.True(row.Reject);
        }

        [Fact]
        public void ForcePositionAndModeStreams_KeepOneRowPerAreaWithTheLatestValues()
        {
            var hub = new RecordingHub();
            var forcePositionService = new ForcePositionStreamService(hub);
            var fisWriteService = new FisWriteStreamService(hub);
            hub.Connect();
            var forcePosition = new ForcePositionStreamViewModel(forcePositionService, Serilog.Core.Logger.None, new DialogService(), new NoAlerts());
            var mode = new ModeStreamViewModel(fisWriteService, Serilog.Core.Logger.None, new DialogService(), new NoAlerts());

            // Two Press messages for different serial numbers still give one row, which holds the
            // later SN2 values.
            hub.Event<ForcePositionEntity>(HubNames.ForcePositionHub, "Receive").OnNext(new ForcePositionEntity("Press", "SN1", "PN1", 3, 1.5m, 200m));
            hub.Event<ForcePositionEntity>(HubNames.ForcePositionHub, "Receive").OnNext(new ForcePositionEntity("Press", "SN2", "PN1", 4, 2.5m, 210m));
            // The mode view model reads the same FIS write stream, so this one message gives its
            // single Press row.
            hub.Event<FisWriteEntity>(HubNames.FisWriteHub, "Receive").OnNext(Fis("Press", true, false));

            var row = Assert.Single(forcePosition.Collection);
            Assert.Equal(("SN2", 4, 2.5m, 210m), (row.SerialNumber, row.ProgramNumber, row.Position, row.Force));
            var modeRow = Assert.Single(mode.Collection);
            Assert.Equal((true, false, false), (modeRow.Prod, modeRow.Grr, modeRow.Manual));
        }

        [Fact]
        public async Task Dashboard_GroupsTheStateReplayRowsByOperationAndArea()
        {
            var noon = new DateTime(2024, 1, 2, 12, 0, 0);
            // Two Op 10 rows in area A1, with SN4 one second later than SN3, plus A2, an Op 20
            // row, and a buffer-area row that should not appear.
            var rows = new[]
            {
                new Replay { OperationName = "Op 20", AreaName = "B1", SerialNumber = "SN1", StateTimestamp = noon },
                new Replay { OperationName = "Op 10", AreaName = "A2", SerialNumber = "SN2", StateTimestamp = noon },
                new Replay { OperationName = "Op 10", AreaName = "A1", SerialNumber = "SN4", StateTimestamp = noon.AddSeconds(1) },
                new Replay { OperationName = "Op 10", AreaName = "A1", SerialNumber = "SN3", StateTimestamp = noon },
                new Replay { OperationName = "Op 10", AreaName = Constants.BufferAreaName, SerialNumber = "SN5", StateTimestamp = noon }
            };
            var procedures = new List<string>();
            // Every database call records its first argument, the procedure name, and returns the
            // same rows.
            var database = Stand.Of<IDbService>((method, args) =>
            {
                procedures.Add((string)args[0]);
                return Task.FromResult<IEnumerable<Replay>>(rows);
            });
            var viewModel = new DashboardViewModel(database, new NoAlerts(), new DialogService(), Serilog.Core.Logger.None,
                Stand.Of<ISchedulerProvider>((method, args) => ImmediateScheduler.Instance));
            try
            {
                await viewModel.LoadRealtimeCommand.Execute();

                Assert.All(procedures, x => Assert.Equal("FIS.StateReplay", x));
                // Operations come sorted by name and areas within Op 10 come sorted, with the
                // buffer area left out; A1 keeps only SN4, its row with the later timestamp.
                Assert.Equal(new[] { "Op 10", "Op 20" }, viewModel.Collection.Select(x => x.OperationName));
                var areas = viewModel.Collection[0].Collection;
                Assert.Equal(new[] { "A1", "A2" }, areas.Select(x => x.AreaName));
                Assert.Equal("SN4", Assert.Single(areas[0].Collection).SerialNumber);
            }
            finally
            {
                // Runs even if an assertion fails.
                viewModel.Cleanup();
            }
        }

        [Fact]
        public void TransformWithInlineUpdate_UpdatesTheSameReplayViewModel()
        {
            // Keyed by area name, so a second A1 replay counts as an update, not an add.
            var source = new SourceCache<Replay, string>(x => x.AreaName);
            // The factory builds a view model when a key is added; on update the updater calls
            // Initialize on the existing view model.
            var results = DynamicDataEx.TransformWithInlineUpdate(source.Connect(), x => new ReplayViewModel(x), (vm, replay) => vm.Initialize(replay))
                .AsObservableCache();

            // A blank serial number shows as Constants.EmptySerialNumber, and a cycle time equal
            // to the expected time is not over cycle.
            source.AddOrUpdate(new Replay { OperationName = "Op 10", AreaName = "A1", SerialNumber = " ", CycleTime = 45, ExpectedCycleTime = 45 });
            var first = results.Items.Single();
            Assert.Equal(Constants.EmptySerialNumber, first.SerialNumber);
            Assert.False(first.OverCycle);

            // 45.1 against an expected 45 is over cycle, and the same view model instance takes
            // the new values.
            source.AddOrUpdate(new Replay { OperationName = "Op 10", AreaName = "A1", SerialNumber = "SN2", CycleTime = 45.1, ExpectedCycleTime = 45 });
            Assert.Same(first, results.Items.Single());
            Assert.Equal("SN2", first.SerialNumber);
            Assert.True(first.OverCycle);

            // Removing the key removes its view model from the results.
            source.RemoveKey("A1");
            Assert.Empty(results.Items);
        }
    }
}
