namespace RallaRex.Polling.ControlLogix.Infrastructure.Interfaces
{
    using AutomatedSolutions.Win.Comm;
    using AutomatedSolutions.Win.Comm.AB.Logix;
    using Item = AutomatedSolutions.Win.Comm.Item;
    using RallaRex.Polling.ControlLogix.Infrastructure.Models;
    using System;

    /// <summary>
    /// Represents a Logix Programmable Logic Controller provider that is capable of creating and writing to and from
    /// <see cref="ILogixDevice"/> objects.
    /// </summary>
    public interface ILogixPlcService : IDisposable
    {
        /// <summary>
        /// Instantiate a <see cref="ILogixDevice"/> instance.
        /// </summary>
        /// <param name="deviceEntity">The device to connect to.</param>
        /// <param name="label">The device label or friendly name.</param>
        /// <returns>The instantiated <see cref="ILogixDevice"/> object.</returns>
        ILogixDevice CreateDevice(DeviceEntity deviceEntity, string label = null);

        /// <summary>
        /// Adds an item to the device.
        /// </summary>
        /// <param name="device">The device to be added to.</param>
        /// <param name="tag">The tag or address of the item.</param>
        /// <param name="tagType">The type of tag parameter</param>
        /// <returns>The added item</returns>
        Item AddItem(ILogixDevice device, string tag, TagType tagType);

        /// <summary>
        /// a way of getting an observable from the given item
        /// </summary>
        /// <param name="item">the item to observe</param>
        /// <returns>The resulting hot observable.</returns>
        IObservable<object> CreateDataChangedObservable(Item item);
    }
}
