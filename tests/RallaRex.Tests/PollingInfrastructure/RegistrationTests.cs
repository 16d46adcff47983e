/*
 * Tests polling service registration and JSON settings. The factories declared here derive from
 * BaseServiceWrappingFactory; after PollingUnityRegistration.RegisterService, StrategyResolver
 * returns them by their ChildOf keys. The second test round-trips a device, SQL command and value
 * tree through PollingJsonSettings, checking that parent links come back and that the command is
 * the instance the container resolves by name.
 */
namespace RallaRex.Tests.PollingInfrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Newtonsoft.Json;
    using RallaRex.Customer.Torvono;
    using RallaRex.Infrastructure;
    using RallaRex.Interfaces;
    using RallaRex.Polling.ControlLogix.Infrastructure.Models;
    using RallaRex.Polling.Infrastructure;
    using RallaRex.Polling.Interfaces;
    using RallaRex.Tests.Customer;
    using Unity;
    using Xunit;

    /// <summary>Stands in for a polling service factory found by the scan.</summary>
    public class DeviceServiceFactory : BaseServiceWrappingFactory<DeviceEntity, IPollingServiceEntity<DeviceEntity>>
    {
        public override string Name => "Device";

        /// <summary>
        /// The test expects this factory alone under DeviceWorkflows and not under
        /// ControlLogixWorkflows, the key named by ParentToo.
        /// </summary>
        public override IEnumerable<string> ChildOf => new[] { Constants.DeviceWorkflows };

        public override IEnumerable<string> ParentToo => new[] { Constants.ControlLogixWorkflows };

        /// <summary>
        /// Returns null; only resolution and Wrap's rejection of another entity type are tested.
        /// </summary>
        protected override IPollingServiceEntity<DeviceEntity> CreateWrapper(DeviceEntity obj) => null;
    }

    public class GetBuildServiceFactory : DeviceServiceFactory
    {
        /// <summary>
        /// Overrides only ChildOf, so this subclass is returned for ControlLogixWorkflows, and
        /// Assert.Single shows its base is not returned there too.
        /// </summary>
        public override IEnumerable<string> ChildOf => new[] { Constants.ControlLogixWorkflows };
    }

    public class RegistrationTests
    {
        [Fact]
        public void ResolveService_GivesTheFactoriesChildOfTheKey()
        {
            var container = new UnityContainer();
            PollingUnityRegistration.RegisterService(container);
            var resolver = new StrategyResolver(container);

            var factory = Assert.Single(resolver.ResolveService(new[] { Constants.DeviceWorkflows }));

            Assert.IsType<DeviceServiceFactory>(factory);
            Assert.IsType<GetBuildServiceFactory>(Assert.Single(resolver.ResolveService(new[] { Constants.ControlLogixWorkflows })));
            // An ExecuteSqlCommandEntity passed to a DeviceEntity factory's Wrap gives
            // ArgumentException.
            Assert.Throws<ArgumentException>(() => factory.Wrap(new ExecuteSqlCommandEntity()));
        }

        [Fact]
        public void JsonSettings_RoundTripAWorkflowTree()
        {
            var container = TorvonoTests.Container();
            // The contract resolver is backed by the container that deserialization uses to get
            // the named ISqlCommand.
            var settings = new PollingJsonSettings(new UnityContractResolver(container)).Default;
            var device = new DeviceEntity { IpAddress = "127.0.0.1", ReadBatchSize = 30 };
            var sql = new ExecuteSqlCommandEntity { Parent = device, Server = "db" };
            sql.Children.Add(new ExecuteSqlCommandValueEntity { Parent = sql, SqlCommand = new PackoutCommand() });
            device.Children.Add(sql);

            // The tree is serialized as List<object>, so the settings must write type names for
            // the element to come back as a DeviceEntity.
            var loaded = JsonConvert.DeserializeObject<List<object>>(JsonConvert.SerializeObject(new List<object> { device }, settings), settings);

            var loadedDevice = Assert.IsType<DeviceEntity>(Assert.Single(loaded));
            Assert.Equal((byte)30, loadedDevice.ReadBatchSize);
            var loadedSql = Assert.IsType<ExecuteSqlCommandEntity>(Assert.Single(loadedDevice.Children));
            // Parent comes back as the very instance of the loaded device, not as a separate copy.
            Assert.Same(loadedDevice, loadedSql.Parent);
            Assert.Equal("db", loadedSql.Server);
            var value = Assert.IsType<ExecuteSqlCommandValueEntity>(Assert.Single(loadedSql.Children));
            // The command is not a copy but the container's registered PackoutCommand instance.
            Assert.Same(container.Resolve<ISqlCommand>("PackoutCommand"), value.SqlCommand);
        }
    }
}
