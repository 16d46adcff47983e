/*
 * Declares publishing events by their type and observing them as IObservable streams, plus
 * disposal.
 */
using System;

namespace RallaRex.Infrastructure.Services
{
    public interface IReactiveEventAggregator : IDisposable
    {
        IObservable<TEvent> GetEvent<TEvent>();

        void Publish<TEvent>(TEvent genericEvent);
    }
}
