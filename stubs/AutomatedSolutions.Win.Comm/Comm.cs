// Stand-in for the ASComm PLC communication library (AutomatedSolutions.Win.Comm), plain: no network.
// Channels, devices and items keep tag values in memory, one tag store per controller route, shared by
// every device on that route. Begin/End calls complete synchronously.
namespace AutomatedSolutions.Win.Comm
{
    using System;
    using System.Collections;
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    public enum Quality
    {
        Bad,
        Good
    }

    public enum SimulationType
    {
        Normal
    }

    /// <summary>
    /// Owns the channels; once disposed, every device under it refuses new calls.
    /// </summary>
    public class ASComm : IDisposable
    {
        public ASComm()
        {
            this.Channels = new ChannelCollection(this);
        }

        public ChannelCollection Channels { get; }

        internal bool IsDisposed { get; private set; }

        public void Dispose()
        {
            this.IsDisposed = true;
        }
    }

    /// <summary>
    /// A thread-safe list that hands each added item to its owner.
    /// </summary>
    public abstract class OwnedCollection<T> : IEnumerable<T>
    {
        private readonly Action<T> _adopt;
        private readonly List<T> _list = new List<T>();

        internal OwnedCollection(Action<T> adopt)
        {
            this._adopt = adopt;
        }

        public void Add(T item)
        {
            lock (this._list)
            {
                this._adopt(item);
                this._list.Add(item);
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            lock (this._list)
            {
                return this._list.ToList().GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => this.GetEnumerator();
    }

    public class ChannelCollection : OwnedCollection<Channel>
    {
        internal ChannelCollection(ASComm owner) : base(channel => channel.Owner = owner)
        {
        }
    }

    public class Channel
    {
        public Channel()
        {
            this.Devices = new DeviceCollection(this);
        }

        public string Label { get; set; }

        public DeviceCollection Devices { get; }

        internal ASComm Owner { get; set; }
    }

    public class DeviceCollection : OwnedCollection<Device>
    {
        internal DeviceCollection(Channel owner) : base(device => device.Channel = owner)
        {
        }
    }

    public class ResultEventArgs : EventArgs
    {
        public ResultEventArgs(string message)
        {
            this.Message = message;
        }

        public string Message { get; }
    }

    public class Result
    {
        public Result(bool isOK, string message = null)
        {
            this.IsOK = isOK;
            this.EvArgs = new ResultEventArgs(message);
        }

        public bool IsOK { get; }

        public ResultEventArgs EvArgs { get; }
    }

    public class Item
    {
        private readonly object _lock = new object();

        public delegate void DataChangedEventHandler(object sender, EventArgs e);

        public event DataChangedEventHandler DataChanged;

        public string Label { get; set; }

        public string HWTagName { get; set; }

        public object Values { get; set; }

        public Quality Quality { get; set; } = Quality.Bad;

        public bool Active { get; set; }

        public int Elements { get; set; } = 1;

        public SimulationType SimType { get; set; }

        /// <summary>
        /// The value a tag that was never written reads as.
        /// </summary>
        internal virtual object DefaultValue => null;

        /// <summary>
        /// Takes a read value; raises DataChanged on the first read and whenever the value differs.
        /// </summary>
        internal void Update(object value)
        {
            bool changed;

            lock (this._lock)
            {
                object[] previous = this.Values as object[];
                changed = previous == null || this.Quality != Quality.Good || !Equals(previous[0], value);
                this.Values = new object[] { value };
                this.Quality = Quality.Good;
            }

            if (changed)
            {
                this.DataChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// A controller connection. Reads and writes go to the in-memory tag store of its route.
    /// </summary>
    public class Device
    {
        /// <summary>Tag values keyed by route and tag name.</summary>
        private static readonly ConcurrentDictionary<string, object> Tags = new ConcurrentDictionary<string, object>();

        private readonly string _route;

        protected Device(string route)
        {
            this._route = route;
        }

        public string Label { get; set; }

        public object Tag { get; set; }

        internal Channel Channel { get; set; }

        public IAsyncResult BeginRead(Item item, out Result result, AsyncCallback callback, object state)
        {
            result = this.Read(new[] { item })[0];
            return Complete(result, callback, state);
        }

        public IAsyncResult BeginRead(Item[] items, out Result[] results, AsyncCallback callback, object state)
        {
            results = this.Read(items);
            return Complete(results, callback, state);
        }

        public void EndRead(out Result result, IAsyncResult asyncResult)
        {
            result = (Result)((Task<object>)asyncResult).Result;
        }

        public void EndRead(out Result[] results, IAsyncResult asyncResult)
        {
            results = (Result[])((Task<object>)asyncResult).Result;
        }

        public IAsyncResult BeginWrite(Item item, object value, out Result result, AsyncCallback callback, object state)
        {
            result = this.Write(new[] { item }, new[] { value })[0];
            return Complete(result, callback, state);
        }

        public IAsyncResult BeginWrite(Item[] items, object[] values, out Result[] results, AsyncCallback callback, object state)
        {
            results = this.Write(items, values);
            return Complete(results, callback, state);
        }

        public void EndWrite(out Result result, IAsyncResult asyncResult)
        {
            result = (Result)((Task<object>)asyncResult).Result;
        }

        public void EndWrite(out Result[] results, IAsyncResult asyncResult)
        {
            results = (Result[])((Task<object>)asyncResult).Result;
        }

        private static IAsyncResult Complete(object results, AsyncCallback callback, object state)
        {
            var source = new TaskCompletionSource<object>(state);
            source.SetResult(results);
            callback?.Invoke(source.Task);
            return source.Task;
        }

        private void EnsureOpen()
        {
            if (this.Channel?.Owner?.IsDisposed == true)
            {
                throw new ObjectDisposedException(nameof(ASComm));
            }
        }

        private string Key(Item item) => this._route + "|" + item.HWTagName;

        private Result[] Read(Item[] items)
        {
            this.EnsureOpen();
            var results = new Result[items.Length];

            for (int i = 0; i < items.Length; i++)
            {
                // Every read succeeds in this stub and sets Good quality, even for a tag that was
                // never written, which reads as DefaultValue. ASComm reads the value from the
                // controller and can report a failed result.
                items[i].Update(Tags.TryGetValue(this.Key(items[i]), out object value) ? value : items[i].DefaultValue);
                results[i] = new Result(true);
            }

            return results;
        }

        private Result[] Write(Item[] items, object[] values)
        {
            this.EnsureOpen();
            var results = new Result[items.Length];

            for (int i = 0; i < items.Length; i++)
            {
                // Every write succeeds here and only goes into the shared in-memory store. ASComm
                // sends the value to the controller, where the write can fail.
                Tags[this.Key(items[i])] = values[i];
                results[i] = new Result(true);
            }

            return results;
        }
    }
}
