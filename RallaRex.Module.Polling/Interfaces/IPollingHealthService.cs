/*
 * Exposes an observable stream of polling health records for subscribers.
 */
using System;
using RallaRex.Interfaces.Models;

namespace RallaRex.Module.Polling.Interfaces
{
    public interface IPollingHealthService
    {
        IObservable<PollingHealth> PollingHealth { get; }
    }
}
