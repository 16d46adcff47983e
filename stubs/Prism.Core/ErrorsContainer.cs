// Stand-in for Prism.Core's ErrorsContainer<T> (Prism.Mvvm): per-property error lists with a change callback.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Prism.Mvvm
{
    public class ErrorsContainer<T>
    {
        private readonly Dictionary<string, List<T>> _errors = new Dictionary<string, List<T>>();
        private readonly Action<string> _raiseErrorsChanged;

        public ErrorsContainer(Action<string> raiseErrorsChanged)
        {
            _raiseErrorsChanged = raiseErrorsChanged ?? throw new ArgumentNullException(nameof(raiseErrorsChanged));
        }

        public bool HasErrors => _errors.Count > 0;

        public IEnumerable<T> GetErrors(string propertyName)
        {
            return _errors.TryGetValue(propertyName ?? string.Empty, out var errors) ? errors.ToArray() : Enumerable.Empty<T>();
        }

        public void ClearErrors(string propertyName)
        {
            SetErrors(propertyName, null);
        }

        /// <summary>
        /// An empty or null list clears the property; the callback runs whenever the property's list changes.
        /// </summary>
        public void SetErrors(string propertyName, IEnumerable<T> newValidationResults)
        {
            var key = propertyName ?? string.Empty;
            var errors = newValidationResults?.ToList() ?? new List<T>();
            var hadErrors = _errors.TryGetValue(key, out var old);

            if (errors.Count == 0)
            {
                if (!hadErrors)
                {
                    return;
                }

                _errors.Remove(key);
            }
            else
            {
                // Unlike Prism, which calls the callback even when the new list equals the old
                // one, an equal list returns here without a callback.
                if (hadErrors && old.SequenceEqual(errors))
                {
                    return;
                }

                _errors[key] = errors;
            }

            _raiseErrorsChanged(propertyName);
        }
    }
}
