namespace RallaRex.Polling.ControlLogix.Infrastructure.Interfaces
{
    using AutomatedSolutions.Win.Comm;
    using System;

    /// <summary>
    /// Represents an observable collection of items.
    /// </summary>
    public interface IReactiveGroup
    {
        /// <summary>
        /// Gets the items observable.
        /// </summary>
        IObservable<Item[]> GroupObservable { get; }

        /// <summary>
        /// Add an item to the observable group.
        /// </summary>
        /// <param name="item">The item to be observed.</param>
        void AddItem(Item item);

        /// <summary>
        /// Remove an item from the observable group.
        /// </summary>
        void RemoveItem(Item item);
    }
}
