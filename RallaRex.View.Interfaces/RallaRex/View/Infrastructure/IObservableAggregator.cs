/*
 * Contract for publishing events by type and observing each event type as a stream.
 */
using System;

namespace RallaRex.View.Infrastructure
{
  public interface IObservableAggregator
  {
    IObservable<TEvent> GetEvent<TEvent>();

    void PublishEvent<TEvent>(TEvent sampleEvent);
  }
}
