/*
 * Tests the polling module's screen services against RecordingHub, with no network. Commands go
 * out as recorded hub calls, and hub events pushed by the test reach PollingViewService entities,
 * the health screen and the transactions screen. Each test creates its service before calling
 * Connect and pushes only after Connect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using RallaRex.Module.Polling.Services;
using RallaRex.Module.Polling.ViewModels;
using RallaRex.Polling.Interfaces;
using Logger = Serilog.Core.Logger;
using Xunit;

namespace RallaRex.Tests.PollingModules
{
    public class PollingModulesTests
    {
        [Fact]
        public async Task Start_stop_and_clear_reach_the_polling_hub_with_the_workflow_identifier()
        {
            var hub = new RecordingHub();
            var service = new PollingViewService(hub);

            await service.StartWorkflowAsync("w1");
            await service.StopWorkflowAsync("w1");
            await service.ClearWorkflowAsync("w1");

            // Each call carries the workflow identifier as its only argument, in call order.
            Assert.Equal(new[] { "PollingHub.StartWorkflow(w1)", "PollingHub.StopWorkflow(w1)", "PollingHub.ClearWorkflow(w1)" }, hub.Calls);
        }

        [Fact]
        public void Workflow_stats_reach_only_the_latest_entity_registered_under_their_identifier()
        {
            var hub = new RecordingHub();
            var service = new PollingViewService(hub);
            var received = new List<string>();
            // Builds an entity that reports the given identifier and records name:TotalReads for
            // each UpdateStats call.
            IPollingViewEntity Entity(string name, string identifier) => Stand.Of<IPollingViewEntity>((method, args) =>
            {
                if (method.Name == nameof(IPollingViewEntity.UpdateStats))
                {
                    received.Add(name + ":" + ((PollingStatsEntity)args[0]).TotalReads);
                }

                return method.Name == "get_Identifier" ? identifier : null;
            });
            PollingStatsEntity Stats(string identifier, int reads) => new PollingStatsEntity { WorkflowGuid = identifier, TotalReads = reads };

            service.Register(Entity("a", "1"));
            service.Register(Entity("b", "2"));
            hub.Connect();
            // Stats for unknown match no registered entity and are dropped, while 5 reaches b.
            hub.Push<IEnumerable<PollingStatsEntity>>("WorkflowStats", new[] { Stats("2", 5), Stats("unknown", 6) });
            // Registering c under identifier 2 replaces b, so the next stats, 7, reach only c.
            service.Register(Entity("c", "2"));
            hub.Push<IEnumerable<PollingStatsEntity>>("WorkflowStats", new[] { Stats("2", 7) });

            Assert.Equal(new[] { "b:5", "c:7" }, received);
        }

        [Fact]
        public void Health_screen_keeps_one_row_per_address_with_the_latest_counters()
        {
            var hub = new RecordingHub();
            // Started with the module, so it is subscribed before the hub connects.
            var service = new PollingHealthService(hub);
            hub.Connect();
            var screen = new PollingHealthViewModel(service, Logger.None, Stand.Of<IDialogService>(), new NoAlerts());

            hub.Push<IEnumerable<PollingHealth>>("Health", new[] { new PollingHealth("plc-a", 10, 0), new PollingHealth("plc-b", 4, 1) });
            // The second batch updates plc-a in place instead of adding a row, so the order stays
            // plc-a, plc-b.
            hub.Push<IEnumerable<PollingHealth>>("Health", new[] { new PollingHealth("plc-a", 20, 5) });

            Assert.Equal(new[] { "plc-a", "plc-b" }, screen.Collection.Select(x => x.IpAddress));
            // 0.75 fits (20 - 5) / 20, taken from the latest counters, not the first ones.
            Assert.Equal(0.75, screen.Collection[0].SuccessRate);
            var model = screen.Collection[0].GetModel();
            Assert.Equal(("plc-a", 20L, 5L), (model.IpAddress, model.Transactions, model.Errors));
        }

        [Fact]
        public void Transactions_screen_rolls_at_1001_entries_and_keeps_the_selected_one()
        {
            var hub = new RecordingHub();
            var service = new PollingTransactionService(hub);
            hub.Connect();
            var screen = new PollingTransactionsViewModel(service, Logger.None, Stand.Of<IDialogService>(), new NoAlerts());
            // 1003 transactions: 1001 fill the screen in one push, then two more arrive one at a
            // time.
            var sent = Enumerable.Range(0, 1003).Select(x => new Transaction("header", "path" + x, null)).ToList();

            hub.Push<IEnumerable<Transaction>>("Transaction", sent.Take(1001).ToList());
            // Selecting the oldest entry keeps it: the next push drops sent[1] instead, leaving
            // sent[0] and sent[2] to sent[1001], again 1001 entries.
            screen.SelectedItem = sent[0];
            hub.Push<IEnumerable<Transaction>>("Transaction", new[] { sent[1001] });
            Assert.Equal(sent.Take(1).Concat(sent.Skip(2).Take(1000)), screen.Collection);

            // With nothing selected the oldest goes: the list becomes sent[2] to sent[1002], still
            // 1001 entries.
            screen.SelectedItem = null;
            hub.Push<IEnumerable<Transaction>>("Transaction", new[] { sent[1002] });
            Assert.Equal(sent.Skip(2), screen.Collection);
        }
    }
}
