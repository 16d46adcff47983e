/*
 * Holds a device, a parent output and a transaction fixed at construction, plus a per-instance
 * string-keyed store of extra values. The generic subclass re-exposes the parent output cast to
 * its type argument.
 */
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces.Models;
using RallaRex.Polling.ControlLogix.Infrastructure.Interfaces;
using System.Collections.Generic;

namespace RallaRex.Polling.ControlLogix.Infrastructure
{
    public abstract class ChildrenInput
    {
        public ILogixDevice LogixDevice { get; }

        public object ParentOutput { get; }

        public InnerTransaction Transaction { get; }

        protected ChildrenInput(ILogixDevice logixDevice, object parentOutput, InnerTransaction transaction)
        {
            LogixDevice = logixDevice;
            ParentOutput = parentOutput;
            Transaction = transaction;
        }

        private readonly IDictionary<string, object> _dictionary = new Dictionary<string, object>();

        /// <summary>
        /// Stores the value only when the key is absent. If the key is already present the call
        /// returns at once and the earlier value stays.
        /// </summary>
        public void AddOrUpdate(string key, object value)
        {
            if (_dictionary.TryGetValue(key, out _))
                return;

            _dictionary.Add(key, value);
        }

        /// <summary>
        /// Returns default(T) when the key is missing or when its stored value is not a T.
        /// </summary>
        public T GetOrDefault<T>(string key)
        {
            if (_dictionary.TryGetValue(key, out object value) && value is T t)
                return t;

            return default;
        }
    }

    public abstract class ChildrenInput<T> : ChildrenInput
    {
        /// <summary>
        /// The cast runs on each read, so a parent output that is not a T fails here, not at
        /// construction.
        /// </summary>
        public new T ParentOutput => (T)base.ParentOutput;

        protected ChildrenInput(ILogixDevice logixDevice, object parentOutput, InnerTransaction transaction) :
            base(logixDevice, parentOutput, transaction)
        {
        }
    }
}
