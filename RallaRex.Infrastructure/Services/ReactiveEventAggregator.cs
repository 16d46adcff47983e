using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace RallaRex.Infrastructure.Services
{
    /// <summary>
    /// Subscribers receive every published event assignable to the type they ask for, so a
    /// subscriber of an interface gets the concrete objects published under it.
    /// </summary>
    public class ReactiveEventAggregator : IReactiveEventAggregator
    {
        private readonly ISubject<object> _subject = Subject.Synchronize(new Subject<object>());

        public IObservable<TEvent> GetEvent<TEvent>()
        {
            return _subject.OfType<TEvent>();
        }

        public void Publish<TEvent>(TEvent genericEvent)
        {
            _subject.OnNext(genericEvent);
        }

        /// <summary>
        /// Completes every subscriber's stream.
        /// </summary>
        public void Dispose()
        {
            _subject.OnCompleted();
        }
    }
}
