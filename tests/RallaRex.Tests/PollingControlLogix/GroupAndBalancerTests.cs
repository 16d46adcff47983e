/*
 * Tests the ControlLogix polling building blocks: a group that emits its current items on each
 * tick of an observable, the argument checks of IntervalRead, the first-value rule of
 * WriteDataChildrenInput, and the device load balancer. The balancer tests create a
 * LogixPlcService and a balancer per test and take a device from CreateDevice with its own slot.
 * They put Bool items in 250 ms groups and drive registered trigger handlers by writing through a
 * device returned by LoadBalance. Timing-dependent checks poll with Until, imported from
 * LogixPlcServiceTests by the static using.
 */
namespace RallaRex.Tests.PollingControlLogix
{
    using System;
    using System.Collections.Generic;
    using System.Reactive.Subjects;
    using System.Threading;
    using System.Threading.Tasks;
    using AutomatedSolutions.Win.Comm.AB.Logix;
    using RallaRex.Database.Interfaces.Model;
    using RallaRex.Interfaces.Enums;
    using RallaRex.Interfaces.Models;
    using RallaRex.Polling.ControlLogix.Infrastructure;
    using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
    using RallaRex.Polling.ControlLogix.Infrastructure.Services;
    using RallaRex.Polling.Interfaces.Models;
    using Xunit;
    using static LogixPlcServiceTests;
    using Item = AutomatedSolutions.Win.Comm.Item;

    public class GroupAndBalancerTests
    {
        [Fact]
        public void ReactiveGroup_EmitsTheItemsOfEachTick()
        {
            // The Subject is the tick source, so each OnNext below produces exactly one emission
            // with no timing involved.
            var ticks = new Subject<long>();
            var group = new ReactiveGroup(ticks);
            var emitted = new List<Item[]>();
            Item first = new AutomatedSolutions.Win.Comm.AB.Logix.Item(), second = new AutomatedSolutions.Win.Comm.AB.Logix.Item();
            group.GroupObservable.Subscribe(emitted.Add);

            // Each tick captures the items present at that moment: tick 0 sees first, tick 1 sees
            // first and second, and tick 2 sees only second after first is removed.
            group.AddItem(first);
            ticks.OnNext(0);
            group.AddItem(second);
            ticks.OnNext(1);
            group.RemoveItem(first);
            ticks.OnNext(2);

            Assert.Equal(new[] { first }, emitted[0]);
            Assert.Equal(new[] { first, second }, emitted[1]);
            Assert.Equal(new[] { second }, emitted[2]);
        }

        [Fact]
        public void IntervalRead_RejectsBlankTagOrNullValue()
        {
            // A whitespace-only tag counts as blank, and both it and a null value are rejected
            // with ArgumentNullException; a valid read's ToString gives its tag.
            Assert.Throws<ArgumentNullException>(() => new IntervalRead(" ", 1));
            Assert.Throws<ArgumentNullException>(() => new IntervalRead("DS.Tag", null));
            Assert.Equal("DS.Tag", new IntervalRead("DS.Tag", 1).ToString());
        }

        [Fact]
        public void ChildrenInput_KeepsTheFirstValueOfAKey()
        {
            var input = new WriteDataChildrenInput(null, WriteData.Default, InnerTransaction.TestingDefault());

            // A second AddOrUpdate on an existing key leaves the first value in place.
            input.AddOrUpdate("ServerName", "first");
            input.AddOrUpdate("ServerName", "second");

            Assert.Equal("first", input.GetOrDefault<string>("ServerName"));
            // Reading the string value as int gives default 0 instead of throwing, and a missing
            // key gives the type's default, null for string.
            Assert.Equal(0, input.GetOrDefault<int>("ServerName"));
            Assert.Null(input.GetOrDefault<string>("Missing"));
        }

        [Fact]
        public void LoadBalance_RotatesThePooledDevices()
        {
            using var plc = new LogixPlcService(Logger);
            using var balancer = new LogixDeviceLoadBalancer(Logger, plc);

            // The balancer's CreateDevice gives the device that LoadBalance is later asked about.
            ILogixDevice device = balancer.CreateDevice(Entity(10));
            // Across five calls the results alternate a, b, a, b, a: two distinct devices, neither
            // of them the one passed in, with the fifth call passed a instead of device.
            ILogixDevice a = balancer.LoadBalance(device), b = balancer.LoadBalance(device);
            // Creating the same entity again returns the device already created, not a new one.
            Assert.Same(device, balancer.CreateDevice(Entity(10)));

            Assert.NotSame(a, b);
            Assert.DoesNotContain(device, new[] { a, b });
            Assert.Same(a, balancer.LoadBalance(device));
            Assert.Same(b, balancer.LoadBalance(device));
            Assert.Same(a, balancer.LoadBalance(a));
        }

        [Fact]
        public async Task Register_RunsTrueTriggersTwoAtATime()
        {
            using var plc = new LogixPlcService(Logger);
            using var balancer = new LogixDeviceLoadBalancer(Logger, plc);
            ILogixDevice device = balancer.CreateDevice(Entity(11));
            // Every handler waits on the gate, so the started count shows how many handlers run at
            // the same time.
            var gate = new TaskCompletionSource<bool>();
            int started = 0;
            var items = new List<Item>();

            // Three Bool triggers, each in its own 250 ms group, registered with a predicate that
            // passes only on true.
            for (int i = 0; i < 3; i++)
            {
                Item trigger = plc.AddItem(device, "DS.Trigger" + i, TagType.Bool);
                device.CreateGroup(250).AddItem(trigger);
                balancer.Register(device, trigger, value => value is true, async value =>
                {
                    Interlocked.Increment(ref started);
                    await gate.Task;
                    return new ServiceResponse(ResponseEnum.Success);
                });
                items.Add(trigger);
            }

            // 600 ms covers more than two 250 ms group reads; with all triggers still false, no
            // handler may start.
            await Task.Delay(600);
            Assert.Equal(0, started);

            // One batch write sets all three triggers true; with the first two handlers held by
            // the gate, exactly two start and the third still waits 600 ms later.
            await balancer.LoadBalance(device).WriteAsync(items.ToArray(), new object[] { true, true, true }, InnerTransaction.TestingDefault());
            await Until(() => started == 2);
            await Task.Delay(600);
            Assert.Equal(2, started);

            // Releasing the gate lets the running handlers finish, after which the third trigger's
            // handler starts.
            gate.SetResult(true);
            await Until(() => started == 3);
        }

        [Fact]
        public async Task Register_KeepsHandlingAfterAPredicateOrAHandlerFails()
        {
            using var plc = new LogixPlcService(Logger);
            using var balancer = new LogixDeviceLoadBalancer(Logger, plc);
            ILogixDevice device = balancer.CreateDevice(Entity(12));
            Item first = plc.AddItem(device, "DS.First", TagType.Bool), second = plc.AddItem(device, "DS.Second", TagType.Bool);
            device.CreateGroup(250).AddItem(first);
            device.CreateGroup(250).AddItem(second);
            int predicates = 0, handled = 0;
            object lastSecond = null;
            var success = Task.FromResult(new ServiceResponse(ResponseEnum.Success));
            // lastSecond holds the latest value raised for second; Volatile is used because the
            // callback runs off the test thread.
            using var watch = plc.CreateDataChangedObservable(second).Subscribe(x => Volatile.Write(ref lastSecond, x));
            // The first predicate call throws; the handler for first must still run once that tag
            // later reads true.
            balancer.Register(device, first, value => Interlocked.Increment(ref predicates) == 1 ? throw new InvalidOperationException() : value is true,
                value => { Interlocked.Increment(ref handled); return success; });
            // The handler throws when the shared count reaches 2, which is second's first run,
            // after first's handler made it 1.
            balancer.Register(device, second, value => value is true,
                value => Interlocked.Increment(ref handled) == 2 ? throw new InvalidOperationException() : success);

            // Waiting for the first predicate call makes sure the throwing call has happened
            // before any write.
            await Until(() => predicates == 1);
            await balancer.LoadBalance(device).WriteAsync(first, true, InnerTransaction.TestingDefault());
            await Until(() => handled == 1);
            await balancer.LoadBalance(device).WriteAsync(second, true, InnerTransaction.TestingDefault());
            await Until(() => handled == 2);
            // Writing false and waiting until it is seen resets the trigger, so the next true is a
            // new change that must reach the handler again after its failure.
            await balancer.LoadBalance(device).WriteAsync(second, false, InnerTransaction.TestingDefault());
            await Until(() => Volatile.Read(ref lastSecond) is false);
            await balancer.LoadBalance(device).WriteAsync(second, true, InnerTransaction.TestingDefault());
            await Until(() => handled == 3);
        }
    }
}
