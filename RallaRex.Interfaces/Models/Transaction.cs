/*
 * Times nested units of work as a tree. An InnerTransaction holds a path, type and optional value,
 * creates children that it appends to its own list, and measures its duration between
 * StartTransaction and StopTransaction. Transaction is the root: it adds a required header, and on
 * stop it stamps the time and passes itself, with any child durations already recorded, to an
 * optional callback.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using Newtonsoft.Json;
using RallaRex.Interfaces.Enums;

namespace RallaRex.Interfaces.Models
{
    public class InnerTransaction
    {
        /// <summary>
        /// Returns a new, unattached instance on each call, so tests never share children or
        /// timing.
        /// </summary>
        public static InnerTransaction TestingDefault()
        {
            return new InnerTransaction("Testing", TransactionType.UnitTest );
        }

        /// <summary>
        /// Stays null until StartTransaction runs, so StopTransaction must come after a start; a
        /// second start replaces the stopwatch.
        /// </summary>
        private Stopwatch _stopwatch;

        [JsonProperty("Id")]
        [Browsable(false)]
        public Guid Id { get; } = Guid.NewGuid();

        [JsonProperty("T")]
        [Browsable(false)]
        public List<InnerTransaction> Transactions { get; } = new List<InnerTransaction>();

        [JsonConstructor]
        public InnerTransaction(string path, TransactionType type)
        {
            if ( string.IsNullOrWhiteSpace(path) )
            {
                throw new ArgumentNullException(nameof(path));
            }

            Path = path;
            Type = type;
        }

        [JsonProperty("P")]
        [DisplayName("Path")]
        public string Path { get; }

        [JsonProperty("TT")]
        [DisplayName("Transaction Type")]
        public TransactionType Type { get; set; }

        [JsonProperty("D")]
        [DisplayName("Duration")]
        public long? Duration { get; private set; } = null;

        [JsonProperty("V")]
        [DisplayName("Value")]
        public object Value { get; set; }

        /// <summary>
        /// Children are kept in creation order and are not timed automatically; each child needs
        /// its own start and stop.
        /// </summary>
        public InnerTransaction CreateTransaction(string path, TransactionType type)
        {
            InnerTransaction transaction = new InnerTransaction(path, type);
            this.Transactions.Add(transaction);
            return transaction;
        }

        public InnerTransaction CreateTransaction(string path, TransactionType type, object value)
        {
            InnerTransaction transaction = CreateTransaction(path, type);
            transaction.Value = value;
            return transaction;
        }

        public void StartTransaction()
        {
            _stopwatch = Stopwatch.StartNew();
        }

        public virtual void StopTransaction()
        {
            // Reading IsRunning before Stop keeps a second stop from overwriting Duration. For
            // example, a start, 250 ms of work and a stop give a Duration of 250; a later stop
            // finds the watch already stopped and leaves 250.
            bool isRunning = _stopwatch.IsRunning;
            _stopwatch.Stop();

            if ( isRunning )
            {
                this.Duration = _stopwatch.ElapsedMilliseconds;
            }
        }
    }

    public class Transaction : InnerTransaction
    {
        [JsonProperty("H")]
        [DisplayName("Header")]
        public string Header { get; }

        [JsonProperty("DT")]
        [DisplayName("Timestamp")]
        public DateTime Timestamp { get; private set; }

        private readonly Action<Transaction> _callback;


        [JsonConstructor]
        public Transaction(string header, string path, Action<Transaction> callback) : base(path, TransactionType.Trigger)
        {
            if ( string.IsNullOrWhiteSpace(header) )
            {
                throw new ArgumentNullException(nameof(header));
            }

            _callback     = callback;
            Header        = header;
        }

        /// <summary>
        /// The base stop runs first, so the callback sees the final Duration. Timestamp is set in
        /// local time and the callback fires on every stop, including a repeated one that leaves
        /// Duration unchanged.
        /// </summary>
        public override void StopTransaction()
        {
            base.StopTransaction();
            this.Timestamp = DateTime.Now;
            _callback?.Invoke(this);
        }
    }
}
