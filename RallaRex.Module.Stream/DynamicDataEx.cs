/*
 * Provides a Transform variant for DynamicData change sets that changes existing destination items
 * on update instead of creating new ones. Scan keeps one change-aware cache per subscription and
 * applies every incoming change to it. CaptureChanges then emits only what changed in that batch.
 */
using DynamicData;
using DynamicData.Kernel;
using System;
using System.Reactive.Linq;

namespace RallaRex.Module.Stream
{
    public static class DynamicDataEx
    {
        public static IObservable<IChangeSet<TDestination, TKey>>
            TransformWithInlineUpdate<TObject, TKey, TDestination>(
                this IObservable<IChangeSet<TObject, TKey>> source,
                Func<TObject, TDestination> transformFactory,
                Action<TDestination, TObject> updateAction = null)
        {
            // The seed is null, so the cache is created on the first batch and sized by that
            // batch's change count.
            return source.Scan((ChangeAwareCache<TDestination, TKey>) null, (cache, changes) =>
            {
                if (cache == null)
                    cache = new ChangeAwareCache<TDestination, TKey>(changes.Count);
                foreach (var change in changes)
                {
                    switch (change.Reason)
                    {
                        case ChangeReason.Add:
                            cache.AddOrUpdate(transformFactory(change.Current), change.Key);
                            break;
                        case ChangeReason.Update:
                            // Without an updateAction, updates are dropped and the old destination
                            // item stays. With one, the item is changed in place and refreshed so
                            // that downstream sorts and filters evaluate it again.
                            if (updateAction != null)
                            {
                                // An update for a key that was never added throws
                                // MissingKeyException.
                                var target = cache.Lookup(change.Key)
                                    .ValueOrThrow(() => new MissingKeyException($"{change.Key} is not found."));
                                updateAction(target, change.Current);
                                cache.Refresh(change.Key);
                            }
                            break;
                        case ChangeReason.Remove:
                            cache.Remove(change.Key);
                            break;
                        case ChangeReason.Refresh:
                            cache.Refresh(change.Key);
                            break;
                        case ChangeReason.Moved:
                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
                return cache;
            }).Select(cache => cache.CaptureChanges());
        }
    }
}
