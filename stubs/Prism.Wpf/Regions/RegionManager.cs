// Stands in for Prism.Wpf: the region manager, its region collection, and the attached RegionName/RegionManager properties.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Media3D;

namespace Prism.Regions
{
    public interface IRegionCollection
    {
        IRegion this[string regionName] { get; }

        void Add(IRegion region);

        bool ContainsRegionWithName(string regionName);
    }

    public interface IRegionManager
    {
        IRegionCollection Regions { get; }

        IRegionManager CreateRegionManager();

        IRegionManager RegisterViewWithRegion(string regionName, Type viewType);

        void RequestNavigate(string regionName, Uri source);

        void RequestNavigate(string regionName, Uri source, NavigationParameters navigationParameters);

        void RequestNavigate(string regionName, Uri source, Action<NavigationResult> navigationCallback);

        void RequestNavigate(string regionName, Uri source, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters);
    }

    /// <summary>
    /// Holds named regions. Regions are declared in XAML with the attached <c>RegionName</c> and
    /// created lazily, in the region manager found on the element or its nearest ancestor
    /// (logical parent first, else visual parent).
    /// </summary>
    public class RegionManager : IRegionManager
    {
        public static readonly DependencyProperty RegionNameProperty = DependencyProperty.RegisterAttached(
            "RegionName", typeof(string), typeof(RegionManager), new PropertyMetadata(null, OnRegionNameChanged));

        public static readonly DependencyProperty RegionManagerProperty = DependencyProperty.RegisterAttached(
            "RegionManager", typeof(IRegionManager), typeof(RegionManager), new PropertyMetadata(null));

        private static readonly List<WeakReference<DependencyObject>> PendingRegions = new List<WeakReference<DependencyObject>>();

        private readonly IRegionViewRegistry _regionViewRegistry;

        public RegionManager(IRegionViewRegistry regionViewRegistry)
        {
            _regionViewRegistry = regionViewRegistry ?? throw new ArgumentNullException(nameof(regionViewRegistry));
            Regions = new RegionCollection(this);
        }

        public IRegionCollection Regions { get; }

        public static string GetRegionName(DependencyObject regionTarget) => (string)regionTarget.GetValue(RegionNameProperty);

        public static void SetRegionName(DependencyObject regionTarget, string regionName) => regionTarget.SetValue(RegionNameProperty, regionName);

        public static IRegionManager GetRegionManager(DependencyObject target) => (IRegionManager)target.GetValue(RegionManagerProperty);

        public static void SetRegionManager(DependencyObject target, IRegionManager value) => target.SetValue(RegionManagerProperty, value);

        /// <summary>
        /// Creates every declared region whose region manager can be found now.
        /// </summary>
        public static void UpdateRegions()
        {
            // Unlike Prism, this stub raises no UpdatingRegions event.
            List<DependencyObject> targets;
            lock (PendingRegions)
            {
                targets = PendingRegions.Select(x => x.TryGetTarget(out var t) ? t : null).ToList();
                PendingRegions.RemoveAll(x => !x.TryGetTarget(out _));
            }

            foreach (var target in targets.Where(x => x != null))
            {
                TryCreateRegion(target);
            }
        }

        public IRegionManager CreateRegionManager()
        {
            return new RegionManager(_regionViewRegistry);
        }

        public IRegionManager RegisterViewWithRegion(string regionName, Type viewType)
        {
            _regionViewRegistry.RegisterViewWithRegion(regionName, viewType);
            return this;
        }

        public void RequestNavigate(string regionName, Uri source)
        {
            RequestNavigate(regionName, source, null, null);
        }

        public void RequestNavigate(string regionName, Uri source, NavigationParameters navigationParameters)
        {
            RequestNavigate(regionName, source, null, navigationParameters);
        }

        public void RequestNavigate(string regionName, Uri source, Action<NavigationResult> navigationCallback)
        {
            RequestNavigate(regionName, source, navigationCallback, null);
        }

        public void RequestNavigate(string regionName, Uri source, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
        {
            if (!Regions.ContainsRegionWithName(regionName))
            {
                // For a missing region Prism reports a false Result, where this stub reports an
                // InvalidOperationException as the error.
                navigationCallback?.Invoke(new NavigationResult(new InvalidOperationException($"The region '{regionName}' was not found.")));
                return;
            }

            Regions[regionName].RequestNavigate(source, navigationCallback, navigationParameters);
        }

        private static void OnRegionNameChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            // Prism skips region creation in design mode; this stub does not check.
            if (e.NewValue == null) return;

            lock (PendingRegions)
            {
                // Prism defers creation through a DelayedRegionCreationBehavior on each element;
                // this stub keeps a static list of pending targets and retries them on each Loaded
                // and UpdateRegions call.
                PendingRegions.Add(new WeakReference<DependencyObject>(d));
            }

            if (d is FrameworkElement element)
            {
                element.Loaded += (sender, args) => UpdateRegions();
            }
        }

        private static void TryCreateRegion(DependencyObject target)
        {
            var manager = FindRegionManager(target);
            if (manager == null) return;

            lock (PendingRegions)
            {
                PendingRegions.RemoveAll(x => x.TryGetTarget(out var t) && ReferenceEquals(t, target));
            }

            string name = GetRegionName(target);
            if (manager.Regions is RegionCollection regions && regions.Contains(name)) return;

            var mappings = (RegionAdapterMappings)ContainerLocation.Resolve(typeof(RegionAdapterMappings));
            // Unlike Prism, failures here are not wrapped in RegionCreationException, so a control
            // type without an adapter throws KeyNotFoundException directly.
            var region = mappings.GetMapping(target.GetType()).Initialize(target, name);
            manager.Regions.Add(region);
        }

        private static IRegionManager FindRegionManager(DependencyObject target)
        {
            for (var current = target; current != null; current = GetParent(current))
            {
                var manager = GetRegionManager(current);
                if (manager != null) return manager;
            }

            return null;
        }

        private static DependencyObject GetParent(DependencyObject element)
        {
            var parent = LogicalTreeHelper.GetParent(element);
            if (parent == null && (element is Visual || element is Visual3D)) parent = VisualTreeHelper.GetParent(element);
            return parent;
        }

        /// <summary>
        /// Prism's region collection also supports removal, enumeration and change notification;
        /// this stub's does not.
        /// </summary>
        private sealed class RegionCollection : IRegionCollection
        {
            private readonly IRegionManager _owner;
            private readonly List<IRegion> _regions = new List<IRegion>();

            public RegionCollection(IRegionManager owner)
            {
                _owner = owner;
            }

            public IRegion this[string regionName]
            {
                get
                {
                    UpdateRegions();
                    return _regions.FirstOrDefault(x => x.Name == regionName)
                           ?? throw new KeyNotFoundException($"The region manager does not contain the region '{regionName}'.");
                }
            }

            public void Add(IRegion region)
            {
                if (region?.Name == null) throw new InvalidOperationException("A region needs a name.");
                if (_regions.Any(x => x.Name == region.Name))
                    throw new ArgumentException($"The region '{region.Name}' is already registered.", nameof(region));

                _regions.Add(region);
                region.RegionManager = _owner;
            }

            public bool ContainsRegionWithName(string regionName)
            {
                UpdateRegions();
                return Contains(regionName);
            }

            public bool Contains(string regionName) => _regions.Any(x => x.Name == regionName);
        }
    }
}
