/*
 * Exposes a stream reporting whether the realtime hub is connected.
 */
using System;

namespace RallaRex.Module.Connection
{
    public interface IHubConnectionService
    {
        IObservable<bool> HubConnectedObservable { get; }
    }
}
