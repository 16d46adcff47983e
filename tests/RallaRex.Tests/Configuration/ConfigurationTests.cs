/*
 * Drives the configuration view models with test data: an operation's area validation and its
 * error stream, the syncing of grouped rows from the row whose part type is the sync master, and
 * the order in which the operations screen saves. The save tests give the operations screen one
 * RecordingDataAccess per table. Each one records every upserted row and hands back a key, so the
 * asserts can read what was written and in what order. The recording class can also run a check on
 * each row before keeping it, and the last test uses that to enforce a uniqueness rule across
 * successive writes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.Interfaces.Model.Process;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.Module.Authorization;
using RallaRex.Module.Configuration;
using RallaRex.Module.Configuration.ViewModels;
using RallaRex.Module.Configuration.ViewModels.Wrappers;
using RallaRex.View.Interfaces;
using RallaRex.Tests.PollingModules;
using RallaRex.View.Interfaces.Models;
using Serilog.Core;
using Xunit;

namespace RallaRex.Tests.Configuration
{
    public class ConfigurationTests
    {
        [Fact]
        public async Task AnAreaIsValidatedAgainAfterEachEdit()
        {
            var operation = new OperationViewModel(1);
            var errors = false;
            // The subscription keeps errors equal to the last value the operation pushed, so the
            // asserts below see the operation-level result as well as the area's own flag; leaving
            // the using block ends the updates.
            using (operation.ErrorsObservable.Subscribe(x => errors = x))
            {
                // A freshly added area has no name or description, so it is invalid from the
                // start.
                await operation.AddCommand.Execute();
                var area = operation.Children.Single();
                Assert.True(area.HasErrors);
                Assert.True(errors);

                area.AreaName = "A1";
                area.AreaDesc = "Area one";
                Assert.False(area.HasErrors);
                Assert.False(errors);

                // Clearing a field that had made the area valid must turn errors back on, which
                // shows that validation runs again on each edit and not only once.
                area.AreaName = "";
                Assert.True(area.HasErrors);
                Assert.True(errors);
            }
        }

        [Fact]
        public void SynchronizedRowsTakeTheEditedValues()
        {
            var master = CycleTime(true);
            var sibling = CycleTime(false);
            // Only the first row's part type has IsSyncMaster set, and the group starts
            // unsynchronized.
            var cycleTimes = new GroupedConfigurationViewModel("area", "part", "cycle_times", new ISynchronize[] { master, sibling }, 100);

            // While the group is unsynchronized, an edit to the master stays local and the sibling
            // keeps the testing default of 1.0.
            master.CycleTime = 5;
            Assert.Equal(1.0, sibling.CycleTime);

            // Turning synchronization on locks every row except the master; later master edits are
            // copied to the others and mark them dirty so they will be saved.
            cycleTimes.IsSynchronized = true;
            Assert.True(sibling.IsReadOnly);
            Assert.False(master.IsReadOnly);
            master.CycleTime = 7;
            Assert.Equal(7, sibling.CycleTime);
            Assert.True(sibling.IsDirty);

            var highLow = new HighLowLimitViewModel(Limit(true));
            var other = new HighLowLimitViewModel(Limit(false));
            // The group is not kept in a variable, so the test relies on the high and low limit
            // rows staying linked once it has been built.
            new GroupedConfigurationViewModel("area", "part", "limit", new ISynchronize[] { highLow, other }, 100) { IsSynchronized = true };
            highLow.HighLimit = 3m;
            Assert.Equal(3m, other.HighLimit);
            Assert.True(other.IsDirty);
        }

        [Fact]
        public async Task AreasOfANewOperationAreSavedWithItsId()
        {
            // Area upserts hand back 9 and operation upserts hand back 7, so an area saved with 7
            // can only have taken its id from the operation's save.
            var areas = new RecordingDataAccess<Area>(9);
            var screen = new OperationsViewModel(new Authorized(), new RecordingDataAccess<OperationHierarchy>(0),
                new RecordingDataAccess<Operation>(7), areas, Logger.None, new DialogService(), new NoAlerts());

            await screen.AddCommand.Execute();
            var operation = screen.Collection.Single();
            operation.OperationName = "OP10";
            operation.OperationDesc = "Operation 10";
            await operation.AddCommand.Execute();
            var area = operation.Children.Single();
            area.AreaName = "A1";
            area.AreaDesc = "Area one";
            await screen.SaveCommand.Execute();

            Assert.Equal(7, areas.Saved.Single().OperationId);
        }

        [Fact]
        public async Task OperationsAndAreasAddedTogetherAreAllSavedAndRewrittenUnderTheirStoredIds()
        {
            // Collects the OperationId of each operation row at the moment it is upserted.
            var written = new List<short>();
            var areas = new RecordingDataAccess<Area>(9);
            var screen = new OperationsViewModel(new Authorized(), new RecordingDataAccess<OperationHierarchy>(0),
                new RecordingDataAccess<Operation>(7, check: x => written.Add(x.OperationId)), areas, Logger.None, new DialogService(), new NoAlerts());

            await screen.AddCommand.Execute();
            await screen.AddCommand.Execute();
            Assert.Equal(2, screen.Collection.Count);
            foreach (var operation in screen.Collection)
            {
                operation.OperationName = "OP" + screen.Collection.IndexOf(operation);
                operation.OperationDesc = "Operation";
            }

            var first = screen.Collection[0];
            await first.AddCommand.Execute();
            await first.AddCommand.Execute();
            Assert.Equal(2, first.Children.Count);
            foreach (var area in first.Children)
            {
                area.AreaName = "A" + first.Children.IndexOf(area);
                area.AreaDesc = "Area";
            }

            // Skip(2) is compared with two values, so exactly four operation writes must happen;
            // the ids in the first two are not checked.
            await screen.SaveCommand.Execute();

            // The second write of each new operation is of the row that the first one stored.
            Assert.Equal(new short[] { 7, 7 }, written.Skip(2));
            // Both areas of the first operation are saved; the second operation has none.
            Assert.Equal(2, areas.Saved.Count);
        }

        [Fact]
        public async Task SwappedOperationsNeverShareASequenceOrderWhileSaving()
        {
            // Tracks the SeqOrder held by each stored operation id, starting with operation 1 at
            // order 1 and operation 2 at order 2.
            var stored = new Dictionary<short, short> { [1] = 1, [2] = 2 };
            var hierarchy = stored.Select(x => new OperationHierarchy { OperationId = x.Key, Operation = new Operation { OperationId = x.Key, OperationName = "OP" + x.Key, OperationDesc = "Operation " + x.Key, SeqOrder = x.Value } }).ToList();
            // A stored row's upsert hands back its own id.
            var operations = new RecordingDataAccess<Operation>(0, keyOf: x => x.OperationId, check: x =>
            {
                // Stands for the store's unique sequence order.
                Assert.DoesNotContain(stored, y => y.Key != x.OperationId && y.Value == x.SeqOrder);
                // This runs only after the assert passes, so each write is compared with the
                // orders already stored by earlier writes.
                stored[x.OperationId] = x.SeqOrder;
            });
            var screen = new OperationsViewModel(new Authorized(), new RecordingDataAccess<OperationHierarchy>(0, hierarchy),
                operations, new RecordingDataAccess<Area>(0), Logger.None, new DialogService(), new NoAlerts());

            await screen.LoadCommand.Execute();
            var (first, second) = (screen.Collection[0], screen.Collection[1]);
            (first.SeqOrder, second.SeqOrder) = (2, 1);
            // Writing operation 1 with order 2 while operation 2 still holds 2 would fail the
            // check, so the save passes only if no single write repeats an order that another
            // stored row still has.
            await screen.SaveCommand.Execute();

            // After the save the two orders are swapped in the store.
            Assert.Equal(new Dictionary<short, short> { [1] = 2, [2] = 1 }, stored);
        }

        /// <summary>
        /// Builds a cycle-time row from the testing default entity, marked as the group's sync
        /// master or not.
        /// </summary>
        private static CycleTimeViewModel CycleTime(bool isSyncMaster)
        {
            var entity = CycleTimeEntity.TestingDefault();
            entity.PartType.IsSyncMaster = isSyncMaster;
            return new CycleTimeViewModel(entity);
        }

        /// <summary>
        /// Same as CycleTime, for a high/low limit entity.
        /// </summary>
        private static HighLowLimitMinimal Limit(bool isSyncMaster)
        {
            var limit = HighLowLimitMinimal.TestingDefault();
            limit.PartType.IsSyncMaster = isSyncMaster;
            return limit;
        }

        /// <summary>
        /// Answers every authorization request with true.
        /// </summary>
        private sealed class Authorized : IAuthorizationService
        {
            public Task<bool> Authorize() => Task.FromResult(true);
        }

        /// <summary>
        /// Stands where SQL Server would be: reads nothing, records upserted rows and hands back a fixed key,
        /// or the one that keyOf gives.
        /// </summary>
        private sealed class RecordingDataAccess<T> : ISimpleDataAccess<T>
        {
            /// <summary>
            /// _key is the id handed back by every upsert unless _keyOf is set; _rows is what every
            /// read returns.
            /// </summary>
            private readonly short _key;
            private readonly IEnumerable<T> _rows;
            private readonly Action<T> _check;
            private readonly Func<T, short> _keyOf;

            /// <summary>
            /// rows defaults to an empty sequence, so reads never yield null.
            /// </summary>
            public RecordingDataAccess(short key, IEnumerable<T> rows = null, Action<T> check = null, Func<T, short> keyOf = null)
            {
                _key = key;
                _rows = rows ?? Enumerable.Empty<T>();
                _check = check;
                _keyOf = keyOf;
            }

            /// <summary>
            /// Every upserted row in call order, so a row written twice appears twice.
            /// </summary>
            public List<T> Saved { get; } = new List<T>();

            public IEnumerable<T> Get() => _rows;
            public Task<IEnumerable<T>> GetAsync() => Task.FromResult(Get());
            /// <summary>
            /// The SQL text and parameters are ignored, and every read gives the same rows.
            /// </summary>
            public IEnumerable<T> Get(string sql, object obj) => Get();
            public Task<IEnumerable<T>> GetAsync(string sql, object obj) => GetAsync();
            /// <summary>
            /// Deletes and inserts throw, so a test fails if the code under test uses them instead
            /// of upserts.
            /// </summary>
            public void Delete<T1>(T obj, Action<T1> assign) => throw new NotSupportedException();
            public Task DeleteAsync<T1>(T obj, Action<T1> assign) => throw new NotSupportedException();
            public void Insert<T1>(T obj, Action<T1> assign, bool throwOnDuplicate = true) => throw new NotSupportedException();
            public Task InsertAsync<T1>(T obj, Action<T1> assign, bool throwOnDuplicate = true) => throw new NotSupportedException();

            public void Upsert<T1>(T obj, Action<T1> assign)
            {
                // The check runs first, so a failing assertion throws before the row is recorded
                // or a key is assigned.
                _check?.Invoke(obj);
                Saved.Add(obj);
                // The short key is boxed and then unboxed to T1, so the caller must ask for a
                // short; any other T1 throws InvalidCastException.
                assign((T1)(object)(_keyOf?.Invoke(obj) ?? _key));
            }

            public Task UpsertAsync<T1>(T obj, Action<T1> assign)
            {
                // Runs synchronously and returns an already completed task.
                Upsert(obj, assign);
                return Task.CompletedTask;
            }
        }
    }
}
