/*
 * Tests the infrastructure services against the real file system and Unity. It covers settings
 * files and keyed settings with defaults, JSON contracts that let the container build registered
 * types, the reactive event aggregator, dialogs forwarded to a view, the application log file,
 * impersonation without saved credentials, and the double converter. Settings tests use random
 * names and delete their files in finally blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Newtonsoft.Json;
using RallaRex.Infrastructure;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using Unity;
using Xunit;

namespace RallaRex.Tests.Foundation
{
    public class InfrastructureTests
    {
        public class Sample
        {
            /// <summary>
            /// A non-zero default lets the tests tell a freshly created default apart from a saved
            /// value.
            /// </summary>
            public int Count { get; set; } = 5;
        }

        public class Part
        {
        }

        public class Gearbox
        {
            public Gearbox(Part part)
            {
                Part = part;
            }

            /// <summary>
            /// JSON ignores this property, so Part can only come in through the constructor and
            /// therefore from the container.
            /// </summary>
            [JsonIgnore]
            public Part Part { get; }

            public int Size { get; set; }
        }

        /// <summary>
        /// Builds the service from concrete wrappers. Without a container argument, the contract
        /// resolver gets an empty one.
        /// </summary>
        private static SettingsService NewSettingsService(IUnityContainer container = null) =>
            new SettingsService(Serilog.Core.Logger.None, new DirectoryWrapper(), new FileWrapper(), new PathWrapper(),
                new JsonSettings(new UnityContractResolver(container ?? new UnityContainer())));

        [Fact]
        public void SettingsFilesAreCreatedWithDefaultsSavedListedAndDeleted()
        {
            var service = NewSettingsService();
            var fileName = "test-" + Guid.NewGuid().ToString("N") + ".json";
            var path = Path.Combine(FolderNames.SharedApplicationDataPath, fileName);
            try
            {
                // Getting a file that does not exist returns the default and is expected to create
                // the file.
                Assert.Equal(5, service.Get<Sample>(fileName).Count);
                Assert.True(File.Exists(path));

                service.Save(fileName, new Sample { Count = 7 });
                Assert.Equal(7, service.Get<Sample>(fileName).Count);
                Assert.Equal(new[] { 7 }, service.GetAll<Sample>(fileName).Select(s => s.Count));

                service.Delete(fileName);
                Assert.False(File.Exists(path));
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public async Task KeyedValuesAreKeptInTheCache()
        {
            var service = NewSettingsService();
            var key = Guid.NewGuid().ToString("N");

            // Keyed values go through the service's cache. After DeleteAsync the default comes
            // back, and a second delete of the same key must not throw.
            Assert.Equal(5, (await service.GetAsync<Sample>(key)).Count);
            await service.SaveAsync(key, new Sample { Count = 9 });
            Assert.Equal(9, (await service.GetAsync<Sample>(key)).Count);
            Assert.Contains(await service.GetAllAsync<Sample>(), s => s.Count == 9);

            await service.DeleteAsync<Sample>(key);
            Assert.Equal(5, (await service.GetAsync<Sample>(key)).Count);
            await service.DeleteAsync<Sample>(key);
            service.Dispose();
        }

        [Fact]
        public void RegisteredTypesAreCreatedByTheContainerOnDeserialize()
        {
            var container = new UnityContainer();
            var part = new Part();
            container.RegisterInstance(part);
            // Gearbox is registered under its full name. The contract resolver is expected to let
            // the container build it, which injects the registered Part.
            container.RegisterType<Gearbox>(typeof(Gearbox).FullName);
            var settings = new JsonSettings(new UnityContractResolver(container)).Default;

            var created = JsonConvert.DeserializeObject<Gearbox>("{\"Size\":3}", settings);
            Assert.Same(part, created.Part);
            Assert.Equal(3, created.Size);

            // With an empty container Gearbox is still deserialized and Size is read, but Part
            // stays null.
            var unregistered = JsonConvert.DeserializeObject<Gearbox>("{\"Size\":3}", new JsonSettings(new UnityContractResolver(new UnityContainer())).Default);
            Assert.Null(unregistered.Part);
        }

        [Fact]
        public void EventsReachSubscribersOfAnyAssignableTypeUntilDisposed()
        {
            var aggregator = new ReactiveEventAggregator();
            var received = new List<IEnumerable<int>>();
            var strings = 0;
            var completed = false;
            // A subscriber to IEnumerable<int> still receives the published List<int>, because
            // delivery goes by assignable type.
            aggregator.GetEvent<IEnumerable<int>>().Subscribe(received.Add, () => completed = true);
            aggregator.GetEvent<string>().Subscribe(_ => strings++);

            var published = new List<int> { 1, 2 };
            aggregator.Publish(published);
            // Disposing the aggregator completes the subscribers' streams, which sets completed.
            aggregator.Dispose();

            Assert.Same(published, received.Single());
            Assert.Equal(0, strings);
            Assert.True(completed);
        }

        [Fact]
        public void DialogsAreForwardedToTheView()
        {
            // DispatchProxy.Create builds a type that derives from ScriptedDialog and implements
            // IDialogAware. Every interface call reaches Invoke, and the proxy can be cast back to
            // read Arguments.
            var view = DispatchProxy.Create<IDialogAware, ScriptedDialog>();
            var service = new DialogService { View = view };

            var result = service.SaveFileDialog("C:\\", "a.csv", "*.csv", ".csv");

            Assert.Equal(("SaveFileDialog", true), (result.fileName, result.result));
            Assert.Equal(new object[] { "C:\\", "a.csv", "*.csv", ".csv" }, ((ScriptedDialog)(object)view).Arguments);
        }

        public class ScriptedDialog : DispatchProxy
        {
            public object[] Arguments { get; private set; }

            protected override object Invoke(MethodInfo targetMethod, object[] args)
            {
                Arguments = args;
                // The same boxed tuple is returned for every method, so it only fits methods whose
                // return type is (string, bool?), such as SaveFileDialog.
                return (targetMethod.Name, (bool?)true);
            }
        }

        [Fact]
        public void TheApplicationLogIsWrittenUnderTheLogPath()
        {
            var marker = Guid.NewGuid().ToString("N");
            LoggingService.Instance.DefaultLogger.Information(marker);

            Assert.Contains(Directory.GetFiles(LoggingService.LogPath, ApplicationConstants.AppName + "-*.log"), file =>
            {
                // FileShare.ReadWrite allows reading while the logger keeps the file open for
                // writing.
                using (var reader = new StreamReader(new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
                {
                    return reader.ReadToEnd().Contains(marker);
                }
            });
        }

        [Fact]
        public void WithoutSavedCredentialsTheActionRunsAsTheCurrentUser()
        {
            // A credentials file that existed before the test is left in place; one that was
            // absent beforehand is removed afterwards.
            var path = Path.Combine(FolderNames.SharedApplicationDataPath, ImpersonationService.FileName);
            var existed = File.Exists(path);
            var ran = false;
            try
            {
                new ImpersonationService(NewSettingsService(), new Impersonation()).Impersonate(() => ran = true);
            }
            finally
            {
                if (!existed)
                {
                    File.Delete(path);
                }
            }

            Assert.True(ran);
        }

        public class Reading
        {
            public double Value { get; set; }

            public double? Optional { get; set; }
        }

        [Fact]
        public void DoublesAreReadFromNumbersAndStringsAndWrittenAsNumbers()
        {
            var settings = new JsonSerializerSettings { Converters = { new DoubleConverter() } };

            // The string "-2e3" shows that exponent notation is accepted inside strings; it is
            // read as -2000.
            var fromStrings = JsonConvert.DeserializeObject<Reading>("{\"Value\":\"1.5\",\"Optional\":\"-2e3\"}", settings);
            var fromNumbers = JsonConvert.DeserializeObject<Reading>("{\"Value\":2,\"Optional\":null}", settings);

            Assert.Equal((1.5, (double?)-2000), (fromStrings.Value, fromStrings.Optional));
            Assert.Equal((2.0, (double?)null), (fromNumbers.Value, fromNumbers.Optional));
            // Writing produces a JSON number, not a string. A null for the non-nullable Value must
            // throw a JsonException.
            Assert.Equal("{\"Value\":0.25,\"Optional\":null}", JsonConvert.SerializeObject(new Reading { Value = 0.25 }, settings));
            Assert.ThrowsAny<JsonException>(() => JsonConvert.DeserializeObject<Reading>("{\"Value\":null}", settings));
        }
    }
}
