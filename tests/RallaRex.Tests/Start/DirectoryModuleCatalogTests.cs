/*
 * Checks that scanning the test output folder for RallaRex*.dll finds all the program's modules,
 * that a module added by hand and found again by the scan is listed only once, and that load order
 * puts each module after every module it depends on.
 */
using System.Linq;
using Prism.Modularity;
using RallaRex.DataStream;
using RallaRex.View.Infrastructure;
using Xunit;

namespace RallaRex.Tests.Start
{
    public class DirectoryModuleCatalogTests
    {
        [Fact]
        public void Scan_beside_the_program_lists_each_module_once_after_its_dependencies()
        {
            // As App does: DataStreamModule is added by hand and also sits in a scanned RallaRex*.dll.
            var catalog = new DirectoryModuleCatalog { ModulePath = ".", SearchPattern = "RallaRex*.dll" };
            // Added with its dependencies named before Initialize, so the scan meets the same
            // module a second time.
            catalog.AddModule(typeof(DataStreamModule), "AuthorizationModule", "ConnectionModule");

            catalog.Initialize();

            var ordered = catalog.GetModulesInLoadOrder().Select(x => x.ModuleName).ToList();
            // The listed names must all be present in the load order; other modules may be present
            // as well.
            Assert.Subset(ordered.ToHashSet(), new[]
            {
                "DataStreamModule", "AuthorizationModule", "ConnectionModule", "ConfigurationModule", "FileTemplateModule",
                "PollingModule", "PollingControlLogixModule", "QualityModule", "ReportingModule", "SchedulerModule",
                "StreamModule", "TeardownModule", "UpdaterModule",
            }.ToHashSet());
            Assert.Single(ordered, "DataStreamModule");

            var quality = catalog.Modules.Single(x => x.ModuleName == "QualityModule");
            Assert.Equal(new[] { "AuthorizationModule", "ConnectionModule" }, quality.DependsOn.OrderBy(x => x));
            // ModuleType holds a type name that Type.GetType can resolve from the test's loaded
            // assemblies.
            Assert.Equal("QualityModule", System.Type.GetType(quality.ModuleType)?.Name);

            foreach (var module in catalog.Modules)
            {
                // Each dependency's position in the load order must come before the position of
                // the module that needs it.
                Assert.All(module.DependsOn, d => Assert.True(ordered.IndexOf(d) < ordered.IndexOf(module.ModuleName)));
            }
        }
    }
}
