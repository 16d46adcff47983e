/*
 * Builds the container as the Torvono customer tests do, adds the connection module's services,
 * and installs it as the global CommonServiceLocator provider. The locator must then return
 * PackoutCommand among the ISqlCommand plug-ins and AreaDataAccess for area lookups.
 */
using CommonServiceLocator;
using RallaRex.Customer.Torvono;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.SqlServer.Infrastructure;
using RallaRex.DataStream;
using RallaRex.Interfaces;
using RallaRex.Module.Connection;
using RallaRex.Tests.Customer;
using Xunit;

namespace RallaRex.Tests.Start
{
    public class ServiceLocatorTests
    {
        [Fact]
        public void Editors_reach_the_plug_ins_and_data_services_of_the_program_container()
        {
            // Registered as App, PollingModule and ConnectionModule do; the locator set as App sets it.
            var container = TorvonoTests.Container();
            ConnectionModule.RegisterServices(container);
            var adapter = new UnityServiceLocatorAdapter(container);
            // SetLocatorProvider sets process-wide state, so any later code reading
            // ServiceLocator.Current gets this container.
            ServiceLocator.SetLocatorProvider(() => adapter);

            Assert.Contains(ServiceLocator.Current.GetAllInstances<ISqlCommand>(), x => x is PackoutCommand);
            Assert.IsType<AreaDataAccess>(ServiceLocator.Current.GetInstance<ISimpleGetDataAccess<Area>>());
        }
    }
}
