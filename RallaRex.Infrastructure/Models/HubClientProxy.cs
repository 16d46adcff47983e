/*
 * Lets callers declare SignalR client event handlers ahead of time and attach them to a hub proxy
 * later. HubClientProxyAction<T> pairs an event name with a typed handler, and Register subscribes
 * that handler through IHubProxy.On<T>. HubClientProxy is a list of such actions grouped under a
 * proxy name.
 */
namespace RallaRex.Infrastructure.Models
{
    using System;
    using System.Collections.Generic;
    using Microsoft.AspNet.SignalR.Client;

    public class HubClientProxyAction<T> : IHubClientProxyAction
    {
        public string EventName { get; }

        public Action<T> Action { get; }

        public Action<IDisposable> Callback { get; }

        public HubClientProxyAction(string eventName, Action<T> action, Action<IDisposable> callback)
        {
            // A blank or whitespace-only name is rejected along with null, and reported as
            // ArgumentNullException in both cases.
            if (string.IsNullOrWhiteSpace(eventName))
            {
                throw new ArgumentNullException(nameof(eventName));
            }

            this.EventName = eventName;

            this.Action = action ?? throw new ArgumentNullException(nameof(action));

            this.Callback = callback ?? throw new ArgumentNullException(nameof(callback));
        }

        public void Register(IHubProxy proxy)
        {
            var subscription = proxy.On<T>(this.EventName, this.Action);
            // The subscription is handed to the callback because disposing it is the only way to
            // detach this handler from the proxy later.
            this.Callback(subscription);
        }
    }

    public class HubClientProxy : List<IHubClientProxyAction>
    {
        public string ProxyName { get; }

        public HubClientProxy(string proxyName)
        {
            if (string.IsNullOrWhiteSpace(proxyName))
            {
                throw new ArgumentNullException(nameof(proxyName));
            }

            this.ProxyName = proxyName;
        }
    }

    public interface IHubClientProxyAction
    {
        void Register(IHubProxy proxy);
    }
}
