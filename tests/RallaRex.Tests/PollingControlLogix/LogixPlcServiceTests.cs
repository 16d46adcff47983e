/*
 * Tests LogixPlcService against a controller at the loopback address: reuse of devices and items,
 * logging of single and batch reads and writes into an InnerTransaction, failures after the
 * service is disposed, and changed values raised by a polling group. It also holds the shared
 * Logger, the Entity helper and the Until wait used by the other ControlLogix and polling test
 * classes. Each test creates and disposes its own service.
 */
namespace RallaRex.Tests.PollingControlLogix
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using AutomatedSolutions.Win.Comm.AB.Logix;
    using RallaRex.Interfaces.Enums;
    using RallaRex.Interfaces.Models;
    using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
    using RallaRex.Polling.ControlLogix.Infrastructure.Models;
    using RallaRex.Polling.ControlLogix.Infrastructure.Services;
    using Serilog;
    using Xunit;
    using Item = AutomatedSolutions.Win.Comm.Item;

    public class LogixPlcServiceTests
    {
        /// <summary>
        /// Built from an empty configuration, with no sinks, so nothing is written anywhere.
        /// </summary>
        internal static readonly ILogger Logger = new LoggerConfiguration().CreateLogger();

        /// <summary>A controller on this machine; the slot keeps each test's tags apart.</summary>
        internal static DeviceEntity Entity(byte slot) => new DeviceEntity { IpAddress = "127.0.0.1", SlotNumber = slot };

        [Fact]
        public void CreateDeviceAndAddItem_ReuseByLabelAndTag()
        {
            using var plc = new LogixPlcService(Logger);
            var entity = Entity(1);

            ILogixDevice device = plc.CreateDevice(entity);
            // The same entity gives the same device, a different second argument gives a new one,
            // and Identifier is the entity's IP address.
            Assert.Same(device, plc.CreateDevice(entity));
            Assert.Equal("127.0.0.1", device.Identifier);
            Assert.NotSame(device, plc.CreateDevice(entity, "Other"));

            // Adding the same tag twice to one device returns the same Item instance.
            Assert.Same(plc.AddItem(device, "DS.Tag", TagType.Dint), plc.AddItem(device, "DS.Tag", TagType.Dint));
            using var other = new LogixPlcService(Logger);
            // A device created by another service instance is rejected by this one with
            // ArgumentNullException.
            Assert.Throws<ArgumentNullException>(() => plc.AddItem(other.CreateDevice(entity), "DS.Tag", TagType.Dint));
        }

        [Fact]
        public async Task WriteThenRead_LogsPlcSteps()
        {
            using var plc = new LogixPlcService(Logger);
            ILogixDevice device = plc.CreateDevice(Entity(2));
            Item item = plc.AddItem(device, "DS.Value", TagType.Dint);
            var tx = InnerTransaction.TestingDefault();

            // A single write then read appends a PlcWrite and a PlcRead entry, each carrying the
            // value 42 and a measured duration.
            await device.WriteAsync(item, 42, tx);
            await device.ReadAsync(item, tx);

            Assert.Equal(new[] { TransactionType.PlcWrite, TransactionType.PlcRead }, tx.Transactions.Select(x => x.Type));
            Assert.All(tx.Transactions, x => Assert.Equal(42, x.Value));
            Assert.All(tx.Transactions, x => Assert.NotNull(x.Duration));
        }

        [Fact]
        public async Task Batches_LogEveryItem()
        {
            using var plc = new LogixPlcService(Logger);
            ILogixDevice device = plc.CreateDevice(Entity(3));
            // 31 tags get the values 100 to 130 in order.
            Item[] items = Enumerable.Range(0, 31).Select(i => plc.AddItem(device, "DS.Batch" + i, TagType.Dint)).ToArray();
            object[] values = Enumerable.Range(100, 31).Cast<object>().ToArray();
            var tx = InnerTransaction.TestingDefault();

            await device.WriteAsync(items, values, tx);
            await device.ReadAsync(items, tx);

            // Each batch is one top-level entry, whose nested entries carry every item's value in
            // item order.
            Assert.Equal(new[] { "MultiItemWrite", "MultiItemRead" }, tx.Transactions.Select(x => x.Path));
            Assert.Equal(values, tx.Transactions[0].Transactions.Select(x => x.Value));
            Assert.Equal(values, tx.Transactions[1].Transactions.Select(x => x.Value));
            // A value array one shorter than the item array is rejected with
            // ArgumentOutOfRangeException.
            await Assert.ThrowsAsync<ArgumentOutOfRangeException>(() => device.WriteAsync(items, values.Skip(1).ToArray(), tx));
        }

        [Fact]
        public async Task FailedBatch_KeepsThePlcError()
        {
            // Not in a using block, because the service is disposed before the calls so that both
            // batch calls fail.
            var plc = new LogixPlcService(Logger);
            ILogixDevice device = plc.CreateDevice(Entity(4));
            Item[] items = { plc.AddItem(device, "DS.Fail", TagType.Dint) };
            var tx = InnerTransaction.TestingDefault();
            plc.Dispose();

            await Assert.ThrowsAsync<ObjectDisposedException>(() => device.ReadAsync(items, tx));
            await Assert.ThrowsAsync<ObjectDisposedException>(() => device.WriteAsync(items, new object[] { 1 }, tx));
            // Each failure is still logged, as an exception entry of its kind, in call order.
            Assert.Equal(new[] { TransactionType.PlcReadException, TransactionType.PlcWriteException }, tx.Transactions.Select(x => x.Type));
        }

        [Fact]
        public async Task GroupRead_RaisesChangedValuesOnTheObservable()
        {
            using var plc = new LogixPlcService(Logger);
            ILogixDevice device = plc.CreateDevice(Entity(5));
            Item item = plc.AddItem(device, "DS.Trigger", TagType.Bool);
            device.CreateGroup(250).AddItem(item);
            var seen = new List<object>();
            // The list is locked because values are raised from background reads while Until reads
            // Count on the test thread.
            using var subscription = plc.CreateDataChangedObservable(item).Subscribe(x => { lock (seen) seen.Add(x); });

            // The first raise is the untouched Bool's initial false, before any write.
            await Until(() => seen.Count == 1);
            await device.WriteAsync(item, true, InnerTransaction.TestingDefault());
            await Until(() => seen.Count == 2);
            // Three more 250 ms group periods pass without a third raise, so an unchanged value is
            // not raised again.
            await Task.Delay(750);

            Assert.Equal(new object[] { false, true }, seen);
        }

        /// <summary>Waits up to five seconds for a condition that background reads make true.</summary>
        internal static async Task Until(Func<bool> condition)
        {
            // 100 tries 50 ms apart bound the wait to five seconds; the final Assert.True fails
            // the test if the condition never held.
            for (int i = 0; i < 100 && !condition(); i++)
            {
                await Task.Delay(50);
            }

            Assert.True(condition());
        }
    }
}
