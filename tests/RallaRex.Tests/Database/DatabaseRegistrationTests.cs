/*
 * Checks that DatabaseUnityRegistration.Register maps each data-access class to its interfaces, in
 * a container that already holds a connection service.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.SqlServer.Infrastructure;
using Unity;
using Xunit;

namespace RallaRex.Tests.Database
{
    /// <summary>
    /// xUnit runs tests that share this collection name one after another, never in parallel with
    /// each other.
    /// </summary>
    [Collection("UnityConvention")]
    public class DatabaseRegistrationTests
    {
        [Fact]
        public void Register_maps_the_data_services_found_beside_the_program_to_their_interfaces()
        {
            var container = new UnityContainer();
            // The data services take the connection service in their constructors, so an instance
            // is registered before they are resolved.
            container.RegisterInstance<IDbConnectionService>(new RecordingConnectionService());

            DatabaseUnityRegistration.Register(container);

            Assert.IsType<DbService>(container.Resolve<IDbService>());
            Assert.IsType<ScheduleDataService>(container.Resolve<IScheduleDataService>());
            Assert.IsType<AreaDataAccess>(container.Resolve<ISimpleGetDataAccess<Area>>());
            Assert.IsType<TextStdCharDataAccess>(container.Resolve<ISimpleDataAccess<TextStdChar>>());
            // One class serves both the simple and the save interface for TextStdChar.
            Assert.IsType<TextStdCharDataAccess>(container.Resolve<ISimpleSaveDataAccess<TextStdChar>>());
            // Three implementations: named registrations only.
            Assert.False(container.IsRegistered<IWriteDataService>());
            // Each write service is registered under its class name.
            Assert.IsType<GrrWriteDataService>(container.Resolve<IWriteDataService>(nameof(GrrWriteDataService)));
            Assert.True(container.IsRegistered<IWriteDataService>(nameof(WriteDataService)));
            Assert.True(container.IsRegistered<IWriteDataService>(nameof(MasterWriteDataService)));
        }
    }
}
