using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using AutomatedSolutions.Win.Comm;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Services
{
    /// <inheritdoc />
    /// <summary>
    /// This is not thread safe!
    /// To make thread safe you must use the Subject observable and the synchronous methods
    /// </summary>
    public class ReactiveGroup : IReactiveGroup
    {
        /// <summary>
        /// Each tick of this source emits the current item snapshot; the tick value itself is
        /// ignored.
        /// </summary>
        private readonly IObservable<long> _observable;
        private readonly object _lock = new object();
        private readonly List<Item> _list = new List<Item>();

        /// <summary>
        /// Replaced as a whole on every change, so a reader holds a complete array that later edits
        /// do not alter.
        /// </summary>
        private Item[] _array;

        public ReactiveGroup(IObservable<long> observable)
        {
            _observable = observable ?? throw new ArgumentNullException(nameof(observable));
        }

        /// <inheritdoc />
        /// <remarks>
        /// Only thread safe if observable is not changed after you get it, otherwise wrap observable into a Subject.
        /// </remarks>
        /// <returns>IObservable of Item[]</returns>
        public IObservable<Item[]> GroupObservable =>
            _observable.Select(x => _array);

        /// <inheritdoc />
        public void AddItem(Item item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            lock (_lock)
            {
                _list.Add(item);
                // Rebuilding under the lock keeps the snapshot in step with the list when adds and
                // removes run concurrently.
                _array = _list.ToArray();
            }
        }

        /// <inheritdoc />
        public void RemoveItem(Item item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));

            lock (_lock)
            {
                // Removes only the first matching entry; an item added twice stays once.
                _list.Remove(item);
                _array = _list.ToArray();
            }
        }
    }
}
