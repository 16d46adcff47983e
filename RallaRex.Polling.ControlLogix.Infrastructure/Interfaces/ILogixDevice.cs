namespace RallaRex.Polling.ControlLogix.Infrastructure.Interfaces
{
    using AutomatedSolutions.Win.Comm;
    using RallaRex.Interfaces.Models;
    using System.Threading.Tasks;

    /// <summary>
    /// Represents a device and allows for basic read and write functionality.
    /// </summary>
    public interface ILogixDevice
    {
        /// <summary>
        /// Gets the unique identifier of the device.
        /// </summary>
        string Identifier { get; }

        /// <summary>
        /// Configures the batch size that read and write operations will be performed in.
        /// </summary>
        /// <param name="readBatchSize">The read batch size.</param>
        /// <param name="writeBatchSize">The write batch size.</param>
        void Configure(byte readBatchSize, byte writeBatchSize);

        /// <summary>
        /// Perform an asynchronous read operation on an item.
        /// </summary>
        /// <param name="item">The item to be read</param>
        /// <param name="transaction">The transaction the operation belongs to.</param>
        /// <returns>The result of the read operation.</returns>
        Task ReadAsync(Item item, InnerTransaction transaction);

        /// <summary>
        /// Perform an asynchronous read operation on items.
        /// </summary>
        /// <param name="items">The items to be read</param>
        /// <param name="transaction">The transaction the operation belongs to.</param>
        /// <returns>The result of the read operation.</returns>
        Task ReadAsync(Item[] items, InnerTransaction transaction);

        /// <summary>
        /// Perform an asynchronous write operation to an item.
        /// </summary>
        /// <param name="item">item to write to</param>
        /// <param name="value">value to be written</param>
        /// <param name="transaction">The transaction the operation belongs to.</param>
        /// <returns>The result of the write operation.</returns>
        Task WriteAsync(Item item, object value, InnerTransaction transaction);

        /// <summary>
        /// Perform an asynchronous write operation to an array of items.
        /// </summary>
        /// <param name="items">The items to be written</param>
        /// <param name="values">The values to be written, and must be in the same order as the items array</param>
        /// <param name="transaction">The transaction the operation belongs to.</param>
        /// <returns>The result of the write operation.</returns>
        Task WriteAsync(Item[] items, object[] values, InnerTransaction transaction);

        /// <summary>
        /// Creates a group whose items are observed together at the given update rate, in the units
        /// the group implementation uses.
        /// </summary>
        IReactiveGroup CreateGroup(int updateRate);
    }
}
