/*
 * Runs a HubServer on a free loopback port and connects HubClient instances to it over the
 * network. One test checks that a transaction pushed by TransactionFactoryService reaches
 * PollingTransactionService through the context the receiving client was created on. The other
 * checks that PollingViewService start and stop calls come back as status updates to the
 * registered entity, and that a blank profile leaves the client disconnected. Each test picks its
 * own URL with FreeUrl and waits for Start to report true before acting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using PollingHub;
using RallaRex.Database.Interfaces;
using RallaRex.Infrastructure.Models;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Enums;
using RallaRex.Interfaces.Models;
using RallaRex.Module.Polling.Services;
using RallaRex.Polling.Infrastructure;
using RallaRex.Polling.Interfaces;
using RallaRex.Tests.PollingControlLogix;
using RallaRex.Tests.PollingInfrastructure;
using Logger = Serilog.Core.Logger;
using Xunit;

namespace RallaRex.Tests.PollingModules
{
    /// <summary>
    /// The program's hub clients against the hub stand-in, started here on a free port of this machine.
    /// </summary>
    public class PollingHubTests
    {
        private static string FreeUrl()
        {
            // Port 0 asks the system for an unused port; the listener stops right away so the hub
            // can bind that port.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return $"http://127.0.0.1:{port}/";
        }

        private sealed class UiContext : SynchronizationContext
        {
            /// <summary>
            /// Counts posts so the test can tell hub events were delivered through this context.
            /// </summary>
            public int Posted;

            public override void Post(SendOrPostCallback d, object state)
            {
                Interlocked.Increment(ref this.Posted);
                // base.Post queues the callback to the thread pool, so the callback still runs.
                base.Post(d, state);
            }
        }

        private static Task<bool> Connect(HubClient client, string url) =>
            client.Start(new HubConnectionSettings(url)).FirstAsync(x => x).Timeout(TimeSpan.FromSeconds(30)).ToTask();

        [Fact]
        public async Task Transactions_pushed_by_the_polling_service_reach_the_transactions_screen_service()
        {
            string url = FreeUrl();
            using var hub = new HubServer(url);
            using var pollingService = new HubClient(Logger.None);
            // The program creates its client on the UI thread, whose context receives the hub events.
            var previous = SynchronizationContext.Current;
            var ui = new UiContext();
            SynchronizationContext.SetSynchronizationContext(ui);
            using var program = new HubClient(Logger.None);
            // Restored right after construction, so only the program's client is created under the
            // counting context.
            SynchronizationContext.SetSynchronizationContext(previous);
            var transactions = new PollingTransactionService(program);
            // As the polling service's host does: the hub it only invokes gets its proxy before each connection starts.
            pollingService.ConnectionChangingEventHandler += (s, e) => pollingService.CreateHubProxy(HubNames.PollingHub);
            // Data access is a recorder proxy; only the hub path is checked here.
            using var factory = new TransactionFactoryService(LogixPlcServiceTests.Logger, pollingService, Recorder.Create<IGenericDataAccess>().Proxy);
            await Connect(program, url);
            await Connect(pollingService, url);
            // Subscribed before the push so the first transaction is not missed.
            var received = transactions.Transactions.FirstAsync().Timeout(TimeSpan.FromSeconds(30)).ToTask();

            Transaction pushed = factory.CreateTransaction("127.0.0.1", "DS.Trigger", true);
            pushed.StartTransaction();
            pushed.StopTransaction();

            Assert.Equal("DS.Trigger", (await received).Path);
            // Exactly one post: the single hub event went through the context captured at
            // construction.
            Assert.Equal(1, ui.Posted);
        }

        [Fact]
        public async Task Start_then_stop_turn_the_registered_workflow_started_then_stopped_and_a_blank_profile_disconnects()
        {
            string url = FreeUrl();
            using var hub = new HubServer(url);
            using var client = new HubClient(Logger.None);
            var service = new PollingViewService(client);
            var statuses = new List<WorkflowStatusEnum>();
            // The entity reports w1 as its Identifier and records each Status passed to
            // UpdateStats, under a lock because Until reads the list from the test thread.
            service.Register(Stand.Of<IPollingViewEntity>((method, args) =>
            {
                if (method.Name == nameof(IPollingViewEntity.UpdateStats))
                {
                    lock (statuses)
                    {
                        statuses.Add(((PollingStatsEntity)args[0]).Status);
                    }
                }

                // get_Identifier is the Identifier property's getter as DispatchProxy sees it.
                return method.Name == "get_Identifier" ? "w1" : null;
            }));
            await Connect(client, url);

            await service.StartWorkflowAsync("w1");
            await LogixPlcServiceTests.Until(() => statuses.LastOrDefault() == WorkflowStatusEnum.Started);
            await service.StopWorkflowAsync("w1");
            await LogixPlcServiceTests.Until(() => statuses.LastOrDefault() == WorkflowStatusEnum.Stopped);

            // A whitespace profile makes EstablishConnections return false and leaves the client
            // disconnected.
            Assert.False(await new EstablishHubConnectionService(client).EstablishConnections(" ", null));
            Assert.False(client.Connected);
        }
    }
}
