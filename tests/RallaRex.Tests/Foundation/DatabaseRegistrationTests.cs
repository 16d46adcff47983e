using System.Linq;
using RallaRex.Database.Interfaces;
using RallaRex.Database.SqlServer.ConventionSamples;
using Unity;
using Xunit;

namespace RallaRex.Tests.Foundation
{
    /// <summary>
    /// The convention helper keeps a static map, so its scans run one at a time.
    /// </summary>
    [Collection("UnityConvention")]
    public class DatabaseRegistrationTests
    {
        [Fact]
        public void DataServicesFoundInTheApplicationFolderAreRegistered()
        {
            var container = new UnityContainer();

            DatabaseUnityRegistration.Register(container);

            Assert.IsType<SampleReader>(container.Resolve<ISampleReader>());
            Assert.False(container.IsRegistered<ISampleWriter>());
            Assert.IsType<OtherSampleWriter>(container.Resolve<ISampleWriter>(nameof(OtherSampleWriter)));
            Assert.Equal(new[] { "OtherSampleWriter", "SampleReader" },
                container.ResolveAll<ISampleWriter>().Select(w => w.GetType().Name).OrderBy(n => n));
        }
    }
}

namespace RallaRex.Database.SqlServer.ConventionSamples
{
    public interface ISampleReader
    {
    }

    public interface ISampleWriter
    {
    }

    public class SampleReader : ISampleReader, ISampleWriter
    {
    }

    public class OtherSampleWriter : ISampleWriter
    {
    }

    public abstract class AbstractSampleReader : ISampleReader
    {
    }
}
