using System;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace RallaRex.View.Infrastructure
{
    /// <summary>
    /// Subscribers receive every published event assignable to the type they ask for.
    /// </summary>
    public class ObservableAggregator : IObservableAggregator
    {
        private readonly ISubject<object> _subject = Subject.Synchronize(new Subject<object>());

        public IObservable<TEvent> GetEvent<TEvent>()
        {
            return _subject.OfType<TEvent>();
        }

        public void PublishEvent<TEvent>(TEvent sampleEvent)
        {
            _subject.OnNext(sampleEvent);
        }
    }
}
