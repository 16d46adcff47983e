/*
 * Test implementations of the program's interfaces: RecordingHub, Stand and NoAlerts. RecordingHub
 * keeps one subject per hub event, so services subscribe through CreateHubProxy and tests feed
 * them with Push. Its Connect raises ConnectionChangingEventHandler, and each invoked hub method
 * is recorded as text. Stand answers any interface call through a delegate, and NoAlerts ignores
 * desktop alerts.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Subjects;
using System.Reflection;
using System.Threading.Tasks;
using RallaRex.Interfaces;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;

namespace RallaRex.Tests.PollingModules
{
    /// <summary>
    /// The polling hub, which is not here: hub events are subjects fed by the test, and calls are recorded.
    /// </summary>
    internal sealed class RecordingHub : IHubClient
    {
        /// <summary>
        /// Subjects keyed by hub name and event name joined with a dot, stored as object because
        /// each has its own element type.
        /// </summary>
        private readonly Dictionary<string, object> _events = new Dictionary<string, object>();

        public List<string> Calls { get; } = new List<string>();

        public event EventHandler ConnectionChangingEventHandler;

        public void Connect() => ConnectionChangingEventHandler?.Invoke(this, EventArgs.Empty);

        /// <summary>
        /// Push always targets the PollingHub hub.
        /// </summary>
        public void Push<T>(string eventName, T batch) => Event<T>("PollingHub", eventName).OnNext(batch);

        public IObservable<T> CreateHubProxy<T>(string hubName, string eventName) => Event<T>(hubName, eventName);

        /// <summary>
        /// Creates the subject on first use, so a subscriber and a later Push share it; asking for
        /// the same key with another T fails the cast.
        /// </summary>
        public Subject<T> Event<T>(string hubName, string eventName)
        {
            if (!_events.TryGetValue(hubName + "." + eventName, out var subject))
            {
                _events[hubName + "." + eventName] = subject = new Subject<T>();
            }

            return (Subject<T>)subject;
        }

        /// <summary>
        /// Formats each call as Hub.Method(arg1,arg2) from each argument's ToString, for example
        /// PollingHub.StartWorkflow(w1).
        /// </summary>
        public void Invoke(string hubName, string methodName, params object[] args) =>
            Calls.Add($"{hubName}.{methodName}({string.Join(",", args)})");

        public Task InvokeAsync(string hubName, string methodName, params object[] args)
        {
            Invoke(hubName, methodName, args);
            return Task.CompletedTask;
        }

        public void CreateHubProxy(string hubName) { }
        /// <summary>
        /// Starting a real connection is not supported; tests call Connect instead.
        /// </summary>
        public IObservable<bool> Start(IHubConnectionSettings primaryConnectionSettings) => throw new NotSupportedException();
        public IObservable<bool> Start(IHubConnectionSettings primaryConnectionSettings, IHubConnectionSettings secondaryConnectionSettings) => throw new NotSupportedException();
        public bool Connected => true;
        public void Stop() { }
        public void Dispose() { }
    }

    /// <summary>
    /// Any interface, answering each call through <see cref="Answer"/> (null by default).
    /// </summary>
    public class Stand : DispatchProxy
    {
        public Func<MethodInfo, object[], object> Answer { get; set; } = (method, args) => null;

        protected override object Invoke(MethodInfo targetMethod, object[] args) => Answer(targetMethod, args);

        public static T Of<T>(Func<MethodInfo, object[], object> answer = null)
        {
            // Create<T, Stand> builds a Stand subclass implementing T, and the cast reaches it to
            // set Answer.
            var proxy = Create<T, Stand>();
            ((Stand)(object)proxy).Answer = answer ?? ((method, args) => null);
            return proxy;
        }
    }

    /// <summary>
    /// Desktop alerts, which are WPF popups: nothing is shown.
    /// </summary>
    internal sealed class NoAlerts : IDesktopAlertService
    {
        public void AddDesktopAlert(string header, object content, string icon = "", System.Windows.Input.ICommand command = null) { }
        public void AddDesktopAlert(Exception exception, bool log = false) { }
        public void PositionChanged(WindowSettings windowSettings) { }
    }
}
