/*
 * Rx operators that pair each value with its predecessor and trace an observable's lifecycle, with
 * thread ids, to a Serilog logger.
 */
using Serilog;
using System;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading;

namespace RallaRex.Infrastructure
{
    public static class ReactiveExtensionMethods
    {
        public static IObservable<Tuple<TSource, TSource>> PairWithPrevious<TSource>(this IObservable<TSource> source)
        {
            // Scan is seeded with two defaults, so the first pair has default as the previous
            // value: ints 1, 2, 3 give (0,1), (1,2), (2,3).
            return source.Scan(Tuple.Create(default(TSource), default(TSource)), (acc, current) => Tuple.Create(acc.Item2, current));
        }

        public static IObservable<T> Spy<T>(this IObservable<T> source, ILogger logger, string operation)
        {
            // Logged once when Spy is called, apart from any subscription.
            logger.Debug("{0}: Observable obtained on Thread: {1}", operation, Thread.CurrentThread.ManagedThreadId);

            return Observable.Create<T>(obs =>
            {
                logger.Debug("{0}: Subscribed to on Thread: {1}", operation, Thread.CurrentThread.ManagedThreadId);
                try
                {
                    var subscription = source.Do(
                        x => logger.Debug("{0}: OnNext({1}) on Thread: {2}", operation, x, Thread.CurrentThread.ManagedThreadId),
                        ex => logger.Debug("{0}: OnError({1}) on Thread: {2}", operation, ex, Thread.CurrentThread.ManagedThreadId),
                        () => logger.Debug("{0}: OnCompleted() on Thread: {1}", operation, Thread.CurrentThread.ManagedThreadId)).Subscribe(obs);
                    // Disposing the composite first disposes the source subscription and then logs
                    // the cleanup, in the order they were added.
                    return new CompositeDisposable(subscription, Disposable.Create(() => logger.Debug("{0}: Cleaned up on Thread: {1}", operation, Thread.CurrentThread.ManagedThreadId)));
                }
                finally
                {
                    // Runs when Subscribe returns or throws, so it marks the end of subscribing,
                    // not of the sequence.
                    logger.Debug("{0}: Subscription completed.", operation);
                }
            });
        }
    }
}
