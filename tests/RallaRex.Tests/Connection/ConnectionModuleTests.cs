/*
 * Tests the connection module without a UI. It covers a Unity container filled like the
 * application's, the shared connection service, connection strings built from a profile, the
 * profile view model and file cache, and the hub client with no hub or with an unreachable one.
 * Tests that touch disk work in the settings directory and remove their files in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading;
using System.Threading.Tasks;
using DynamicData;
using Newtonsoft.Json.Serialization;
using RallaRex.Database.Interfaces;
using RallaRex.Infrastructure;
using RallaRex.Infrastructure.Models;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using RallaRex.Module.Connection;
using RallaRex.Module.Connection.Services;
using RallaRex.Module.Connection.ViewModels;
using Serilog.Core;
using Serilog.Events;
using SystemInterface.IO;
using Unity;
using Xunit;

namespace RallaRex.Tests.Connection
{
    public class ConnectionModuleTests
    {
        /// <summary>
        /// The container as App.RegisterTypes and ConnectionModule.RegisterTypes fill it, without
        /// the WPF-bound registrations.
        /// </summary>
        private static IUnityContainer CreateContainer()
        {
            var container = new UnityContainer();
            container.RegisterInstance<Serilog.ILogger>(Serilog.Core.Logger.None);
            container.RegisterSingleton<IDirectory, DirectoryWrapper>();
            container.RegisterSingleton<IPath, PathWrapper>();
            container.RegisterSingleton<IFile, FileWrapper>();
            container.RegisterSingleton<IContractResolver, UnityContractResolver>();
            container.RegisterSingleton<IJsonSettings, JsonSettings>();
            container.RegisterSingleton<ISettingsService, SettingsService>();
            ConnectionModule.RegisterServices(container);
            return container;
        }

        private static ConnectionEntity CreateEntity(string name, string primaryRealtime = null)
        {
            // Arguments in order are identifier, name, primary server, primary realtime address,
            // failover server, failover realtime address, database, user, password and two flags.
            return new ConnectionEntity(Guid.NewGuid(), name, "primary-sql", primaryRealtime, "failover-sql", null,
                "DataStream", "user", "secret", false, false);
        }

        [Fact]
        public void RegisterServices_OneConnectionServiceBehindThreeInterfacesAndTheDataServices()
        {
            var container = CreateContainer();

            var dbConnection = container.Resolve<IDbConnectionService>();
            // Assert.Same on the three resolutions shows that the container keeps one object
            // behind all three interfaces.
            Assert.Same(dbConnection, container.Resolve<IEstablishDbConnectionService>());
            Assert.Same(dbConnection, container.Resolve<IHubConnectionService>());
            Assert.NotNull(container.Resolve<IDbService>());
            Assert.NotNull(container.Resolve<IHeartbeatDataAccess>());
            Assert.NotNull(container.Resolve<IScheduleDataService>());
        }

        [Fact]
        public async Task EstablishConnection_BuildsTheConnectionStringFromTheProfile()
        {
            var container = CreateContainer();
            var service = container.Resolve<EstablishDbConnectionService>();
            // Before any profile is established the service has no connection string, so Connect
            // is expected to throw ArgumentNullException and the heartbeat to report false.
            Assert.Throws<ArgumentNullException>(() => service.Connect());
            Assert.False(await container.Resolve<IHeartbeatDataAccess>().Heartbeat());

            var hubStates = new List<bool>();
            service.HubConnectedObservable.Subscribe(hubStates.Add);
            // The task is created before the profile is applied, so the connection string that
            // EstablishConnection emits is the value awaited.
            var emitted = service.ConnectionStringObservable.FirstAsync().ToTask();
            service.EstablishConnection(new ConnectionEntityViewModel(CreateEntity("Line 1")));

            // Parsing the string back checks each keyword: the connection name becomes the
            // application name, and the primary and failover servers become Data Source and
            // Failover Partner.
            var builder = new SqlConnectionStringBuilder(await emitted);
            Assert.Equal("Line 1", builder.ApplicationName);
            Assert.Equal("primary-sql", builder.DataSource);
            Assert.Equal("failover-sql", builder.FailoverPartner);
            Assert.Equal("DataStream", builder.InitialCatalog);
            Assert.Equal("user", builder.UserID);
            Assert.Equal("secret", builder.Password);
            using (var connection = service.Connect())
            {
                Assert.Equal(service.ConnectionString, connection.ConnectionString);
            }

            // The profile has no realtime address, and the hub is expected to report a single
            // false state.
            Assert.Equal(new[] { false }, hubStates);
        }

        [Fact]
        public void ConnectionEntityViewModel_MapsServerToPrimaryDatabaseAndBack()
        {
            var entity = CreateEntity("Line 2", "http://hub");
            // PrimaryDatabase is the view model's name for the entity's Server, and it is changed
            // here before GetModel is called.
            var viewModel = new ConnectionEntityViewModel(entity) { PrimaryDatabase = "other-sql" };

            var model = viewModel.GetModel();

            // A fresh view model over the same entity still shows the original server, so setting
            // PrimaryDatabase and calling GetModel left the entity itself unchanged.
            Assert.Equal("primary-sql", new ConnectionEntityViewModel(entity).PrimaryDatabase);
            Assert.Equal(entity.Identifier, model.Identifier);
            Assert.Equal("other-sql", model.Server);
            Assert.Equal("failover-sql", model.FailoverServer);
            Assert.Equal("http://hub", model.PrimaryRealtime);
        }

        [Fact]
        public void ConnectionCache_SavesLoadsCancelsAndDeletesProfiles()
        {
            var container = CreateContainer();
            var settings = container.Resolve<ISettingsService>();
            var saved = CreateEntity("zz saved");
            // Profiles are stored one file per identifier, with
            // ConnectionConstants.FileNameSuffix, in the settings directory.
            var file = Path.Combine(settings.Directory, saved.Identifier + ConnectionConstants.FileNameSuffix);
            try
            {
                new ConnectionCacheService(settings).Save(saved);
                Assert.True(File.Exists(file));

                var cache = new ConnectionCacheService(settings);
                // DynamicData's Bind fills items only while the pipeline is subscribed, which is
                // why the empty Subscribe is needed.
                cache.CacheObservable.Bind(out var items).Subscribe();
                var loaded = items.Single(x => x.Identifier == saved.Identifier);
                Assert.Equal("zz saved", loaded.ConnectionName);

                // Add puts a new profile in the cache, and the list is expected to stay in name
                // order afterwards.
                cache.Add();
                Assert.True(items.Select(x => x.ConnectionName).SequenceEqual(items.Select(x => x.ConnectionName).OrderBy(x => x)));

                // Cancel with an entity that shares the saved identifier replaces the cached
                // copy's values. The second Cancel puts the saved name back.
                cache.Cancel(new ConnectionEntity(saved.Identifier, "zz edited", null, null, null, null, null, null, null, false, false));
                Assert.Equal("zz edited", items.Single(x => x.Identifier == saved.Identifier).ConnectionName);
                cache.Cancel(saved);
                Assert.Equal("zz saved", items.Single(x => x.Identifier == saved.Identifier).ConnectionName);

                cache.Delete(saved.Identifier);
                Assert.False(File.Exists(file));
                Assert.DoesNotContain(items, x => x.Identifier == saved.Identifier);
            }
            finally
            {
                // File.Delete does not throw for a missing file, so this cleanup also works after
                // Delete already removed the file, and it still removes the file when an assertion
                // failed earlier.
                File.Delete(file);
            }
        }

        [Fact]
        public async Task HubClient_WithoutAHubConnectsNothing()
        {
            using (var client = new HubClient(Serilog.Core.Logger.None))
            {
                var raised = false;
                client.ConnectionChangingEventHandler += (s, e) => raised = true;

                // A whitespace-only hub address is expected to be refused without raising
                // ConnectionChanging. Establishing with two null settings also returns false.
                Assert.False(await client.Start(new HubConnectionSettings(" ")));
                Assert.False(await new EstablishHubConnectionService(client).EstablishConnections(null, null));
                Assert.False(raised);
                Assert.False(client.Connected);
                await Assert.ThrowsAsync<InvalidOperationException>(() => client.InvokeAsync(HubNames.PollingHub, "StartWorkflow", "id"));
            }
        }

        [Fact]
        public async Task HubClient_AtAClosedPortTriesTheFailoverAndReportsNotConnected()
        {
            // Port 0 lets the OS pick a free port, and stopping the listener at once leaves that
            // port closed, so connection attempts to it are refused.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/";
            listener.Stop();
            var failures = new FailureSink();

            using (var client = new HubClient(new Serilog.LoggerConfiguration().WriteTo.Sink(failures).CreateLogger()))
            {
                // As the hub subscribers do: a proxy for each new connection, made before it starts.
                var proxies = new List<IObservable<int>>();
                // Each ConnectionChanging event creates a proxy on the new connection, so the
                // count of non-null proxies shows how many connections were attempted.
                client.ConnectionChangingEventHandler += (s, e) => proxies.Add(((IHubClient)s).CreateHubProxy<int>(HubNames.PollingHub, "Health"));
                var states = new List<bool>();

                // The same unreachable URL serves as both primary and failover. States pushed
                // while the subscription is open are collected in order.
                using (client.Start(new HubConnectionSettings(url), new HubConnectionSettings(url)).Subscribe(states.Add))
                {
                    // The test takes the second error event to mean that both primary and failover
                    // have failed. WaitAsync throws TimeoutException after 30 seconds, so a hang
                    // fails the test.
                    await failures.SecondFailure.Task.WaitAsync(TimeSpan.FromSeconds(30));
                }

                Assert.Equal(2, proxies.Count(x => x != null));
                Assert.Equal(new[] { false }, states);
                Assert.False(client.Connected);
            }
        }

        /// <summary>
        /// Serilog sink that completes SecondFailure when the second Error-level event arrives and
        /// ignores events of other levels.
        /// </summary>
        private class FailureSink : ILogEventSink
        {
            private int _count;

            public TaskCompletionSource<bool> SecondFailure { get; } = new TaskCompletionSource<bool>();

            public void Emit(LogEvent logEvent)
            {
                // Interlocked.Increment keeps the count exact if events arrive on several threads.
                // Comparing to exactly 2 means TrySetResult runs once, and later errors change
                // nothing.
                if (logEvent.Level == LogEventLevel.Error && Interlocked.Increment(ref _count) == 2)
                {
                    SecondFailure.TrySetResult(true);
                }
            }
        }
    }
}
