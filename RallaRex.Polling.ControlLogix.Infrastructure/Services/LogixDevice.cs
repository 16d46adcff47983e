/*
 * Wraps an ASComm Device so that tag items can be read and written asynchronously, with each
 * operation logged as a timed child of the caller's InnerTransaction. Single-item calls turn the
 * library's Begin/End pair into a Task and record either the item's value or the library's error
 * message. Multi-item calls split the arrays into consecutive batches sized by Configure and send
 * them one after another, adding one child entry per item result. CreateGroup builds cached
 * reactive groups whose emitted item arrays are read in the same batched way, but with no logging
 * and no rethrowing. Configure and CreateGroup share one lock.
 */
using AutomatedSolutions.Win.Comm;
using RallaRex.Infrastructure;
using RallaRex.Interfaces.Enums;
using RallaRex.Interfaces.Models;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace RallaRex.Polling.ControlLogix.Infrastructure.Services
{
    public class LogixDevice : ILogixDevice
    {
        private readonly ILogger _logger;
        /// <summary>
        /// The ASComm device that every read and write goes through. After a successful read, the
        /// code takes the value from the item's Values array.
        /// </summary>
        private readonly Device _device;
        /// <summary>
        /// Guards the batch sizes in Configure and the group cache in CreateGroup.
        /// </summary>
        private readonly object _lock = new object();
        /// <summary>
        /// Holds the read subscription of each group created by CreateGroup.
        /// </summary>
        private readonly CompositeDisposable _compositeDisposable = new CompositeDisposable();
        /// <summary>
        /// Caches groups by update rate in milliseconds, so one rate maps to one group and one read
        /// subscription.
        /// </summary>
        private readonly Dictionary<int, IReactiveGroup> _groups = new Dictionary<int, IReactiveGroup>();
        /// <summary>
        /// Maximum number of items per read call. It starts at 15 and can only be raised by
        /// Configure.
        /// </summary>
        private byte _readBatchSize = 15;
        private byte _writeBatchSize = 15;

        /// <summary>
        /// A RallaRex ControlLogix device. Uses ASComm library for communication.
        /// </summary>
        /// <param name="logger"></param>
        /// <param name="device"></param>
        public LogixDevice(ILogger logger, Device device)
        {
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _device = device ?? throw new ArgumentNullException(nameof(device));

            // A blank label is refused because it becomes Identifier, which names this device in
            // log messages.
            if (string.IsNullOrWhiteSpace(device.Label))
            {
                throw new ArgumentNullException(nameof(device.Label));
            }

            this.Identifier = device.Label;
        }

        /// <summary>
        /// The device identifier (Device Label).
        /// </summary>
        public string Identifier { get; }

        /// <summary>
        /// Configures the batch sizes.
        /// </summary>
        /// <param name="readBatchSize"></param>
        /// <param name="writeBatchSize"></param>
        public void Configure(byte readBatchSize, byte writeBatchSize)
        {
            // Sizes only ever grow, and a smaller value, including 0, is ignored. A batch size
            // therefore never drops below 15, and Iterations never divides by zero. For example,
            // Configure(10, 40) keeps reads at 15 and raises writes to 40.
            lock (_lock)
            {
                if (readBatchSize > _readBatchSize)
                {
                    _readBatchSize = readBatchSize;
                }

                if (writeBatchSize > _writeBatchSize)
                {
                    _writeBatchSize = writeBatchSize;
                }
            }
        }

        /// <summary>
        /// Reads an Item.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public async Task ReadAsync(Item item, InnerTransaction transaction)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }

            // The child entry is named after the tag and started before the call, so its timing
            // covers the whole round trip.
            var innerTransaction = transaction.CreateTransaction(item.HWTagName, TransactionType.PlcRead);
            innerTransaction.StartTransaction();

            Result result = null;

            try
            {
                // FromAsync waits on the IAsyncResult from BeginRead and then runs the callback,
                // where EndRead fills result with the outcome for this item.
                await Task.Factory.FromAsync(_device
                    .BeginRead(item, out result, null, null), asyncResult =>
                {
                    _device.EndRead(out result, asyncResult);
                });
            }
            catch (Exception ex)
            {
                // The failure is marked on the entry, and the exception is rethrown to the caller.
                innerTransaction.Type = TransactionType.PlcReadException;
                innerTransaction.Value = ex.Message;
                throw;
            }
            finally
            {
                // This also runs after the catch, so if the library produced a result, its value
                // or message replaces the exception text. On success the logged value is the first
                // element of the item's Values array; on failure it is the library's event
                // message.
                if (result != null)
                {
                    innerTransaction.Value = result.IsOK ? ((object[])item.Values)[0] : result.EvArgs.Message;
                }

                innerTransaction.StopTransaction();
            }
        }

        /// <summary>
        /// Reads multiple Items.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public async Task ReadAsync(Item[] items, InnerTransaction transaction)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }

            // One parent entry spans every batch, and each item's outcome is added under it as a
            // child.
            var innerTransaction = transaction.CreateTransaction("MultiItemRead", TransactionType.PlcRead);
            innerTransaction.StartTransaction();

            // Batches are awaited in turn, so at most one read is in flight per call. With 32
            // items and a batch size of 15, Iterations gives 3 and the batches hold 15, 15 and 2
            // items. An empty array runs no batch and only starts and stops the entry.
            for (int i = 0; i < Iterations(items.Length, _readBatchSize); i++)
            {
                var batchItems = items.Skip(i * _readBatchSize).Take(_readBatchSize).ToArray();
                // Starts as an empty array, so the finally loop logs nothing if no results are
                // produced.
                Result[] results = new Result[0];

                try
                {
                    await Task.Factory.FromAsync(_device.BeginRead(batchItems, out results, null, null), asyncResult =>
                    {
                        _device.EndRead(out results, asyncResult);
                    });
                }
                catch
                {
                    // A failing batch marks the parent as failed and stops it, and later batches
                    // are not sent. The finally block still logs whatever results this batch
                    // produced.
                    innerTransaction.Type = TransactionType.PlcReadException;
                    innerTransaction.StopTransaction();
                    throw;
                }
                finally
                {
                    // This writes one child log entry per item in the batch, in the same order as
                    // batchItems and results. A failed call leaves no results to log.
                    for (int j = 0; j < batchItems.Length && j < (results?.Length ?? 0); j++)
                    {
                        var res = results[j];
                        // A missing result for one item is skipped rather than logged.
                        if (res == null) continue;
                        innerTransaction.CreateTransaction(batchItems[j].HWTagName, TransactionType.PlcRead, res.IsOK ? ((object[])batchItems[j].Values)[0] : res.EvArgs.Message);
                    }
                }
            }

            // Reached only when every batch finished without an exception.
            innerTransaction.StopTransaction();
        }

        /// <summary>
        /// Reads multiple Items.
        /// </summary>
        /// <param name="items"></param>
        /// <returns></returns>
        private async Task IntervalReadAsync(Item[] items)
        {
            // Used only by group reads, so no transaction is created and nothing is logged.
            if (items == null || items.Length == 0)
            {
                return;
            }

            for (int i = 0; i < Iterations(items.Length, _readBatchSize); i++)
            {
                var batchItems = items.Skip(i * _readBatchSize).Take(_readBatchSize).ToArray();

                // Each batch is tried on its own. An exception is swallowed and the loop moves on
                // to the next batch, so one bad batch neither stops the rest nor ends the group's
                // read sequence.
                try
                {
                    // Both result arrays are discarded, so per-item failures go unreported here.
                    await Task.Factory.FromAsync(_device.BeginRead(batchItems, out Result[] results, null, null), asyncResult =>
                    {
                        _device.EndRead(out Result[] _, asyncResult);
                    });
                }
                catch
                {
                    // Interval read
                }
            }
        }

        /// <summary>
        /// Write to an Item.
        /// </summary>
        /// <param name="item"></param>
        /// <param name="value"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public async Task WriteAsync(Item item, object value, InnerTransaction transaction)
        {
            if (item == null)
            {
                throw new ArgumentNullException(nameof(item));
            }

            // Unlike a read, a write with a null value is refused before anything is sent.
            if (value == null)
            {
                throw new ArgumentNullException(nameof(value));
            }

            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }

            var innerTransaction = transaction.CreateTransaction(item.HWTagName, TransactionType.PlcWrite);
            innerTransaction.StartTransaction();

            Result result = null;

            try
            {
                // As with the single read, EndWrite reassigns result inside the FromAsync
                // callback.
                await Task.Factory.FromAsync(_device
                    .BeginWrite(item, value, out result, null, null), asyncResult =>
                    {
                        _device.EndWrite(out result, asyncResult);
                    });
            }
            catch (Exception ex)
            {
                // A failed single write is recorded with the PlcWriteException type, with the
                // exception text as its value.
                innerTransaction.Type = TransactionType.PlcWriteException;
                innerTransaction.Value = ex.Message;
                throw;
            }
            finally
            {
                // Runs after the catch as well. If a result exists, it replaces the exception text
                // with the written value on success or with the library's message on failure.
                if (result != null)
                {
                    innerTransaction.Value = result.IsOK ? value : result.EvArgs.Message;
                }

                innerTransaction.StopTransaction();
            }
        }

        /// <summary>
        /// Write to multiple Items.
        /// </summary>
        /// <param name="items"></param>
        /// <param name="values"></param>
        /// <param name="transaction"></param>
        /// <returns></returns>
        public async Task WriteAsync(Item[] items, object[] values, InnerTransaction transaction)
        {
            if (items == null)
            {
                throw new ArgumentNullException(nameof(items));
            }

            if (values == null)
            {
                throw new ArgumentNullException(nameof(values));
            }

            if (transaction == null)
            {
                throw new ArgumentNullException(nameof(transaction));
            }

            // Items and values pair by index, so both arrays must have the same length. Nothing is
            // logged for a mismatch because no entry exists yet.
            if (items.Length != values.Length)
            {
                throw new ArgumentOutOfRangeException(nameof(values));
            }

            var innerTransaction = transaction.CreateTransaction("MultiItemWrite", TransactionType.PlcWrite);
            innerTransaction.StartTransaction();

            for (int i = 0; i < Iterations(items.Length, _writeBatchSize); i++)
            {
                var batchItems = items.Skip(i * _writeBatchSize).Take(_writeBatchSize).ToArray();
                // Values are sliced with the same offsets as the items, which keeps each value
                // paired with its item.
                var batchValues = values.Skip(i * _writeBatchSize).Take(_writeBatchSize).ToArray();

                if (batchItems.Length != batchValues.Length)
                {
                    innerTransaction.StopTransaction();
                    throw new ArgumentOutOfRangeException(nameof(batchItems));
                }

                Result[] results = new Result[0];

                try
                {
                    await Task.Factory.FromAsync(_device
                        .BeginWrite(batchItems, batchValues, out results, null, null), asyncResult =>
                        {
                            _device.EndWrite(out results, asyncResult);
                        });
                }
                catch
                {
                    // As with multi-item reads, a failing batch stops the parent entry and leaves
                    // later batches unwritten.
                    innerTransaction.Type = TransactionType.PlcWriteException;
                    innerTransaction.StopTransaction();
                    throw;
                }
                finally
                {
                    for (int j = 0; j < batchItems.Length && j < (results?.Length ?? 0); j++)
                    {
                        var res = results[j];
                        if (res == null) continue;
                        // A successful item logs the value it was sent, and a failed one logs the
                        // library's message.
                        innerTransaction.CreateTransaction(batchItems[j].HWTagName, TransactionType.PlcWrite, res.IsOK ? batchValues[j] : res.EvArgs.Message);
                    }
                }
            }

            innerTransaction.StopTransaction();
        }

        /// <summary>
        /// Creates a reactive group.
        /// </summary>
        /// <param name="updateRate"></param>
        /// <returns></returns>
        public IReactiveGroup CreateGroup(int updateRate)
        {
            updateRate = 250;

            // The lookup and the insert both happen under the lock, so concurrent callers with the
            // same rate get one group and one subscription.
            lock (_lock)
            {
                if (_groups.TryGetValue(updateRate, out var group))
                {
                    return group;
                }

                // The group is given a timer of the update rate, and its GroupObservable emits the
                // item arrays to read.
                group = new ReactiveGroup(Observable.Timer(TimeSpan.FromMilliseconds(updateRate)));

                // Each emitted array becomes a deferred async read, Concat runs these strictly one
                // after another, and Repeat resubscribes when the sequence completes. An error
                // ends the pipeline and is only logged. The subscription is kept in the composite
                // disposable.
                Observable.Repeat(Observable
                    .Concat(group.GroupObservable.Select(x => Observable.FromAsync(async () =>
                    {
                        await IntervalReadAsync(x);
                    }))))
                    .Subscribe(x => { }, ex =>
                    {
                        _logger.Error(ex, $"Group observable error on '{Identifier}'.");
                    }).DisposeWith(_compositeDisposable);

                _groups.Add(updateRate, group);
                return group;
            }
        }

        /// <summary>
        /// Determines the amount of iterations that the loop must run.
        /// </summary>
        /// <param name="numberOfItems"></param>
        /// <param name="iterationSize"></param>
        /// <returns></returns>
        private static int Iterations(int numberOfItems, int iterationSize)
        {
            // Multiplying by 1d forces floating-point division so that a partial batch rounds up.
            // For example, 31 items at 15 per batch gives about 2.07, which becomes 3.
            return (int)Math.Ceiling(1d * numberOfItems / iterationSize);
        }
    }
}
