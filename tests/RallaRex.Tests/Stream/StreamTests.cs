using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using System.Windows.Input;
using DynamicData;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using RallaRex.Module.Stream;
using RallaRex.Module.Stream.Services;
using RallaRex.Module.Stream.ViewModels;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;
using Xunit;

namespace RallaRex.Tests.Stream
{
    public class StreamTests
    {
        /// <summary>
        /// Stands in for the hub: each hub event is a subject that the test feeds.
        /// </summary>
        private class HubDouble : IHubClient
        {
            public readonly Dictionary<string, object> Events = new Dictionary<string, object>();

            public event EventHandler ConnectionChangingEventHandler;

            public void ChangeConnection() => ConnectionChangingEventHandler?.Invoke(this, EventArgs.Empty);

            public void Send<T>(string hubName, string eventName, T payload) => ((Subject<T>)Events[hubName + "." + eventName]).OnNext(payload);

            public IObservable<T> CreateHubProxy<T>(string hubName, string eventName)
            {
                var subject = new Subject<T>();
                Events[hubName + "." + eventName] = subject;
                return subject;
            }

            public void CreateHubProxy(string hubName) { }
            public IObservable<bool> Start(IHubConnectionSettings primaryConnectionSettings) => throw new NotSupportedException();
            public IObservable<bool> Start(IHubConnectionSettings primaryConnectionSettings, IHubConnectionSettings secondaryConnectionSettings) => throw new NotSupportedException();
            public bool Connected => true;
            public void Stop() { }
            public void Invoke(string hubName, string methodName, params object[] args) { }
            public Task InvokeAsync(string hubName, string methodName, params object[] args) => Task.CompletedTask;
            public void Dispose() { }
        }

        private class AlertDouble : IDesktopAlertService
        {
            public void AddDesktopAlert(string header, object content, string icon = "", ICommand command = null) { }
            public void AddDesktopAlert(Exception exception, bool log = false) => throw exception;
            public void PositionChanged(WindowSettings windowSettings) { }
        }

        private static FisWriteEntity Fis(string area, bool accept, bool reject)
        {
            return new FisWriteEntity(area, "SN1", "PN1", accept, reject, 0, true, true, false, 0, false, false, false, false,
                true, false, false, false, false, false, false, false, false, false, false, false);
        }

        [Fact]
        public void StreamServices_TurnHubMessagesIntoTheirStreams()
        {
            var hub = new HubDouble();
            var dataChanged = new DataChangedStreamService(hub);
            var fisWrite = new FisWriteStreamService(hub);
            var forcePosition = new ForcePositionStreamService(hub);
            Assert.Empty(dataChanged.StreamObservable.ToEnumerable());

            hub.ChangeConnection();
            var tags = new List<string>();
            var fis = new List<FisWriteEntity>();
            dataChanged.StreamObservable.Subscribe(x => tags.Add(x.Tag));
            fisWrite.StreamObservable.Subscribe(fis.Add);
            hub.Send<IEnumerable<DataChangedEntity>>(HubNames.PollingHub, "DataChanged", new[]
            {
                new DataChangedEntity("plc", "Tag1", DateTime.Now, 1),
                new DataChangedEntity("plc", "Tag2", DateTime.Now, 2)
            });
            hub.Send(HubNames.FisWriteHub, "Receive", Fis("Area 1", true, false));

            Assert.Equal(new[] { "Tag1", "Tag2" }, tags);
            Assert.Equal("Area 1", Assert.Single(fis).AreaName);
            Assert.NotNull(forcePosition.StreamObservable);
            Assert.True(hub.Events.ContainsKey(HubNames.ForcePositionHub + ".Receive"));
        }

        [Fact]
        public void FactoryInformationStream_KeepsOneRowPerAreaWithAcceptAndReject()
        {
            var hub = new HubDouble();
            var service = new FisWriteStreamService(hub);
            hub.ChangeConnection();
            var viewModel = new FactoryInformationStreamViewModel(service, Serilog.Core.Logger.None, new DialogService(), new AlertDouble());

            hub.Send(HubNames.FisWriteHub, "Receive", Fis("Area 1", true, false));
            hub.Send(HubNames.FisWriteHub, "Receive", Fis("Area 1", false, true));

            var row = Assert.Single(viewModel.Collection);
            Assert.False(row.Accept);
            Assert.True(row.Reject);
        }

        [Fact]
        public void TransformWithInlineUpdate_UpdatesTheSameReplayViewModel()
        {
            var source = new SourceCache<Replay, string>(x => x.AreaName);
            var results = DynamicDataEx.TransformWithInlineUpdate(source.Connect(), x => new ReplayViewModel(x), (vm, replay) => vm.Initialize(replay))
                .AsObservableCache();

            source.AddOrUpdate(new Replay { OperationName = "Op 10", AreaName = "A1", SerialNumber = " ", CycleTime = 45, ExpectedCycleTime = 45 });
            var first = results.Items.Single();
            Assert.Equal(Constants.EmptySerialNumber, first.SerialNumber);
            Assert.False(first.OverCycle);

            source.AddOrUpdate(new Replay { OperationName = "Op 10", AreaName = "A1", SerialNumber = "SN2", CycleTime = 45.1, ExpectedCycleTime = 45 });
            Assert.Same(first, results.Items.Single());
            Assert.Equal("SN2", first.SerialNumber);
            Assert.True(first.OverCycle);

            source.RemoveKey("A1");
            Assert.Empty(results.Items);
        }
    }
}
