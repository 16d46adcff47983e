// Stand-in for Prism.Core's event aggregator (Prism.Events): one event instance per type, subscribers called on the
// publisher's thread or the aggregator's UI context.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Prism.Events
{
    /// <summary>
    /// Prism also offers BackgroundThread; only these two options exist in this stub.
    /// </summary>
    public enum ThreadOption
    {
        PublisherThread,
        UIThread
    }

    public sealed class SubscriptionToken : IDisposable
    {
        private Action<SubscriptionToken> _unsubscribe;

        internal SubscriptionToken(Action<SubscriptionToken> unsubscribe)
        {
            _unsubscribe = unsubscribe;
        }

        public void Dispose()
        {
            Interlocked.Exchange(ref _unsubscribe, null)?.Invoke(this);
        }
    }

    public abstract class EventBase
    {
        private readonly List<(SubscriptionToken Token, Action<object> Action, ThreadOption Option)> _subscriptions =
            new List<(SubscriptionToken, Action<object>, ThreadOption)>();

        /// <summary>
        /// The UI thread's context, set by the aggregator; null runs UI-thread subscribers on the publisher's thread.
        /// </summary>
        internal SynchronizationContext SynchronizationContext { get; set; }

        protected SubscriptionToken InternalSubscribe(Action<object> action, ThreadOption threadOption)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            var token = new SubscriptionToken(Unsubscribe);
            lock (_subscriptions)
            {
                _subscriptions.Add((token, action, threadOption));
            }

            return token;
        }

        protected void InternalPublish(object payload)
        {
            (SubscriptionToken Token, Action<object> Action, ThreadOption Option)[] subscriptions;
            lock (_subscriptions)
            {
                subscriptions = _subscriptions.ToArray();
            }

            foreach (var subscription in subscriptions)
            {
                var action = subscription.Action;
                switch (subscription.Option)
                {
                    // When no context was captured, Prism throws at Subscribe for a UIThread
                    // subscription; this stub instead falls through to the default case and calls
                    // the subscriber inline on the publisher's thread.
                    case ThreadOption.UIThread when SynchronizationContext != null:
                        SynchronizationContext.Post(_ => action(payload), null);
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }

        private void Unsubscribe(SubscriptionToken token)
        {
            lock (_subscriptions)
            {
                _subscriptions.RemoveAll(s => s.Token == token);
            }
        }
    }

    /// <summary>
    /// Empty in this stub: Prism's non-generic PubSubEvent has a payload-free Subscribe and
    /// Publish, which are absent here.
    /// </summary>
    public class PubSubEvent : EventBase
    {
    }

    public class PubSubEvent<TPayload> : EventBase
    {
        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return Subscribe(action, ThreadOption.PublisherThread);
        }

        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            return Subscribe(action, threadOption, false);
        }

        /// <summary>
        /// Subscribers are always held strongly; keepSubscriberReferenceAlive is accepted for the callers' form.
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption, bool keepSubscriberReferenceAlive)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }

            return InternalSubscribe(payload => action((TPayload)payload), threadOption);
        }

        public void Publish(TPayload payload)
        {
            InternalPublish(payload);
        }
    }

    public interface IEventAggregator
    {
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }

    public class EventAggregator : IEventAggregator
    {
        private readonly Dictionary<Type, EventBase> _events = new Dictionary<Type, EventBase>();

        // Captured on the creating (UI) thread so UIThread subscribers are called there.
        private readonly SynchronizationContext _synchronizationContext = SynchronizationContext.Current;

        public TEventType GetEvent<TEventType>() where TEventType : EventBase, new()
        {
            lock (_events)
            {
                if (!_events.TryGetValue(typeof(TEventType), out var existing))
                {
                    existing = new TEventType { SynchronizationContext = _synchronizationContext };
                    _events.Add(typeof(TEventType), existing);
                }

                return (TEventType)existing;
            }
        }
    }
}
