// Stands in for Prism.Wpf: navigation contracts and values (Prism.Regions).
using System;
using System.Collections;
using System.Collections.Generic;

namespace Prism.Regions
{
    public interface INavigationAware
    {
        void OnNavigatedTo(NavigationContext navigationContext);

        bool IsNavigationTarget(NavigationContext navigationContext);

        void OnNavigatedFrom(NavigationContext navigationContext);
    }

    /// <summary>
    /// Named values handed to the navigated view; a missing key reads as null.
    /// </summary>
    public class NavigationParameters : IEnumerable<KeyValuePair<string, object>>
    {
        /// <summary>
        /// Prism's parameters also parse query strings and read typed values; this stub only adds
        /// and looks up.
        /// </summary>
        private readonly List<KeyValuePair<string, object>> _entries = new List<KeyValuePair<string, object>>();

        public object this[string key]
        {
            get
            {
                foreach (var entry in _entries)
                {
                    if (string.Equals(entry.Key, key, StringComparison.Ordinal)) return entry.Value;
                }

                return null;
            }
        }

        public void Add(string key, object value)
        {
            _entries.Add(new KeyValuePair<string, object>(key, value));
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class NavigationContext
    {
        /// <summary>
        /// Unlike Prism, query-string values in the URI are not merged into Parameters.
        /// </summary>
        public NavigationContext(IRegionNavigationService navigationService, Uri uri, NavigationParameters navigationParameters = null)
        {
            NavigationService = navigationService;
            Uri = uri;
            Parameters = navigationParameters ?? new NavigationParameters();
        }

        public IRegionNavigationService NavigationService { get; }

        public Uri Uri { get; }

        public NavigationParameters Parameters { get; }
    }

    /// <summary>
    /// How a navigation ended; Error is null when it succeeded.
    /// </summary>
    public class NavigationResult
    {
        /// <summary>
        /// Prism's result also holds the navigation context and a Result flag; this one holds only
        /// the error.
        /// </summary>
        public NavigationResult(Exception error)
        {
            Error = error;
        }

        public Exception Error { get; }
    }

    /// <summary>
    /// Orders views inside a region: views without a hint first, then by hint (ordinal compare).
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ViewSortHintAttribute : Attribute
    {
        public ViewSortHintAttribute(string hint)
        {
            Hint = hint;
        }

        public string Hint { get; }
    }

    public interface IRegionNavigationContentLoader
    {
        object LoadContent(IRegion region, NavigationContext navigationContext);
    }

    public interface INavigateAsync
    {
        void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters);
    }

    public interface IRegionNavigationService : INavigateAsync
    {
        IRegion Region { get; set; }
    }
}
