/*
 * Keeps one SignalR client connection and exposes hub events as observables and hub calls as
 * tasks. Start stops any earlier connection and then connects in the background, trying a primary
 * URL and then a secondary one if the primary fails. It reports each state change as a bool
 * stream. A generation counter, raised by every Stop, lets a background attempt see that it has
 * been superseded. Proxies are cached per hub name and cleared together with the event
 * registrations on each Stop, so subscribers must create them again for every new connection.
 */
namespace RallaRex.Infrastructure.Models
{
    using System;
    using System.Collections.Generic;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Reactive.Subjects;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.AspNet.SignalR.Client;
    using RallaRex.Interfaces;
    using Serilog;

    /// <summary>
    /// One SignalR connection at a time, with one proxy per hub name. Subscribers create their hub
    /// proxies in ConnectionChangingEventHandler, which is raised after each new connection is
    /// created and before it starts, because a started connection takes no new proxy. Hub events
    /// reach subscribers on the synchronization context of the thread that created the client,
    /// where there is one.
    /// </summary>
    public class HubClient : IHubClient
    {
        /// <summary>
        /// Lock around the connection, the proxy table, the swap of the registration set and the
        /// generation increment.
        /// </summary>
        private readonly object _gate = new object();
        private readonly ILogger _logger;
        /// <summary>
        /// Captured once at construction. It is null on a thread without a context, and then events
        /// arrive on whatever thread SignalR raises them.
        /// </summary>
        private readonly SynchronizationContext _context = SynchronizationContext.Current;
        private readonly Dictionary<string, IHubProxy> _proxies = new Dictionary<string, IHubProxy>();
        /// <summary>
        /// Collects the hub event registrations. Stop disposes the set and replaces it, so handlers
        /// from an old connection stop firing.
        /// </summary>
        private CompositeDisposable _subscriptions = new CompositeDisposable();
        private HubConnection _connection;
        /// <summary>
        /// Raised by each Stop. ConnectAsync compares its snapshot with this value to tell whether
        /// its attempt is still the current one.
        /// </summary>
        private int _generation;

        public HubClient(ILogger logger)
        {
            this._logger = logger ?? throw new ArgumentNullException(nameof(logger));
        }

        public event EventHandler ConnectionChangingEventHandler;

        public bool Connected
        {
            get
            {
                lock (this._gate)
                {
                    // False before Start, after Stop, and in every state other than Connected,
                    // such as connecting or reconnecting.
                    return this._connection != null && this._connection.State == ConnectionState.Connected;
                }
            }
        }

        public void CreateHubProxy(string hubName)
        {
            // Creates and caches the proxy now. It throws InvalidOperationException when no
            // connection exists.
            this.GetProxy(hubName);
        }

        public IObservable<T> CreateHubProxy<T>(string hubName, string eventName)
        {
            var subject = new Subject<T>();
            // subject.OnNext is the callback for incoming payloads. Each subscription handed back
            // is added to the current registration set, so the next Stop disposes it.
            var action = new HubClientProxyAction<T>(eventName, subject.OnNext, subscription => this._subscriptions.Add(subscription));
            action.Register(this.GetProxy(hubName));
            // The subject is hot: payloads raised before anyone subscribes are lost.
            return this._context == null ? subject.AsObservable() : subject.ObserveOn(this._context);
        }

        public IObservable<bool> Start(IHubConnectionSettings primaryConnectionSettings)
        {
            return this.Start(primaryConnectionSettings, null);
        }

        public IObservable<bool> Start(IHubConnectionSettings primaryConnectionSettings, IHubConnectionSettings secondaryConnectionSettings)
        {
            // Stopping first means a repeated Start drops the old connection, its proxies and its
            // handlers before anything new is made.
            this.Stop();

            if (string.IsNullOrWhiteSpace(primaryConnectionSettings?.Url))
            {
                // A missing or blank primary URL yields a single false and leaves the client
                // stopped.
                return Observable.Return(false);
            }

            // Starts at false, so a late subscriber still sees the current state.
            // DistinctUntilChanged drops repeats, for example connecting followed by reconnecting,
            // which both map to false.
            var state = new BehaviorSubject<bool>(false);
            // Not awaited. ConnectAsync runs until its first await and then returns, so Start
            // hands back the stream at once.
            this.ConnectAsync(primaryConnectionSettings.Url, secondaryConnectionSettings?.Url, state);
            return state.DistinctUntilChanged();
        }

        public void Stop()
        {
            lock (this._gate)
            {
                // Raised first, so a pending ConnectAsync whose primary attempt fails afterwards
                // does not go on to the secondary URL.
                this._generation++;
                this._subscriptions.Dispose();
                this._subscriptions = new CompositeDisposable();
                this._proxies.Clear();
                if (this._connection == null)
                {
                    return;
                }

                // Done inside the lock, so GetProxy and Connected wait until the old connection
                // has been released.
                this._connection.Stop();
                this._connection.Dispose();
                this._connection = null;
            }
        }

        public void Invoke(string hubName, string methodName, params object[] args)
        {
            // Fire and forget. A faulted call, including one made with no connection, is only
            // logged, and the caller sees neither a result nor an exception.
            this.InvokeAsync(hubName, methodName, args).ContinueWith(
                t => this._logger.Error(t.Exception, "Hub call {Hub}.{Method} failed.", hubName, methodName),
                TaskContinuationOptions.OnlyOnFaulted);
        }

        public Task InvokeAsync(string hubName, string methodName, params object[] args)
        {
            try
            {
                // When there is no connection, GetProxy throws. The catch turns that into a
                // faulted task, so callers see every failure through the returned task.
                return this.GetProxy(hubName).Invoke(methodName, args);
            }
            catch (Exception ex)
            {
                return Task.FromException(ex);
            }
        }

        public void Dispose()
        {
            // Disposing only stops the client, so Start can still be called on it afterwards.
            this.Stop();
        }

        /// <summary>
        /// The secondary URL is tried only when the primary cannot be reached, and not after a Stop
        /// or a newer Start ended this attempt.
        /// </summary>
        private async void ConnectAsync(string primaryUrl, string secondaryUrl, IObserver<bool> state)
        {
            // Example: Start runs with generation 1, then Stop is called while the primary attempt
            // is failing, which raises the generation to 2. Because 1 differs from 2, the
            // secondary URL is not tried.
            int generation = this._generation;
            if (await this.TryStartAsync(primaryUrl, state) || string.IsNullOrWhiteSpace(secondaryUrl) || generation != this._generation)
            {
                return;
            }

            // Clears the failed primary connection and its proxies before the secondary connection
            // is created.
            this.Stop();
            await this.TryStartAsync(secondaryUrl, state);
        }

        private async Task<bool> TryStartAsync(string url, IObserver<bool> state)
        {
            try
            {
                var connection = new HubConnection(url);
                // Every state change maps to true only for Connected, so the stream shows the
                // latest state of whichever connection raised it.
                connection.StateChanged += change => state.OnNext(change.NewState == ConnectionState.Connected);
                lock (this._gate)
                {
                    // Stored before the event is raised, so the subscribers' GetProxy calls find
                    // this connection.
                    this._connection = connection;
                }

                // Raised before Start because a started connection accepts no new proxies.
                this.ConnectionChangingEventHandler?.Invoke(this, EventArgs.Empty);
                // If Start throws, _connection still refers to this connection until the next
                // Stop, and GetProxy keeps returning proxies for it.
                await connection.Start();
                return true;
            }
            catch (Exception ex)
            {
                this._logger.Error(ex, "Hub connection to {Url} failed.", url);
                return false;
            }
        }

        private IHubProxy GetProxy(string hubName)
        {
            lock (this._gate)
            {
                if (this._connection == null)
                {
                    // Proxies exist only between a Start and the next Stop.
                    throw new InvalidOperationException("The hub connection has not been started.");
                }

                // The dictionary uses the default case-sensitive comparer, so "Hub" and "hub" get
                // separate proxies.
                if (!this._proxies.TryGetValue(hubName, out var proxy))
                {
                    proxy = this._connection.CreateHubProxy(hubName);
                    this._proxies.Add(hubName, proxy);
                }

                return proxy;
            }
        }
    }
}
