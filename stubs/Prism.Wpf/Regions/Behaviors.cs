// Stands in for Prism.Wpf: region behaviours, their factory, and the registry of views shown in named regions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Prism.Ioc;
using Prism.Mvvm;

namespace Prism.Regions
{
    public interface IRegionBehavior
    {
        IRegion Region { get; set; }

        void Attach();
    }

    public abstract class RegionBehavior : IRegionBehavior
    {
        private IRegion _region;

        public IRegion Region
        {
            get => _region;
            set
            {
                if (IsAttached) throw new InvalidOperationException("The behaviour is already attached.");
                _region = value;
            }
        }

        private bool IsAttached { get; set; }

        public void Attach()
        {
            if (_region == null) throw new InvalidOperationException("The behaviour has no region.");
            IsAttached = true;
            OnAttach();
        }

        protected abstract void OnAttach();
    }

    /// <summary>
    /// Prism's behaviour collection is also enumerable and indexed by key; this stub's offers only
    /// Add and ContainsKey.
    /// </summary>
    public interface IRegionBehaviorCollection
    {
        void Add(string key, IRegionBehavior regionBehavior);

        bool ContainsKey(string key);
    }

    /// <summary>
    /// Behaviours of one region; a behaviour is attached to the region when added.
    /// </summary>
    public class RegionBehaviorCollection : IRegionBehaviorCollection
    {
        private readonly IRegion _region;
        private readonly List<KeyValuePair<string, IRegionBehavior>> _behaviors = new List<KeyValuePair<string, IRegionBehavior>>();

        public RegionBehaviorCollection(IRegion region)
        {
            _region = region;
        }

        public void Add(string key, IRegionBehavior regionBehavior)
        {
            if (key == null) throw new ArgumentNullException(nameof(key));
            if (regionBehavior == null) throw new ArgumentNullException(nameof(regionBehavior));
            if (ContainsKey(key)) throw new ArgumentException($"A behaviour with key '{key}' is already attached.", nameof(key));

            _behaviors.Add(new KeyValuePair<string, IRegionBehavior>(key, regionBehavior));
            regionBehavior.Region = _region;
            regionBehavior.Attach();
        }

        public bool ContainsKey(string key) => _behaviors.Any(x => x.Key == key);
    }

    public interface IRegionBehaviorFactory : IEnumerable<string>
    {
        void AddIfMissing(string behaviorKey, Type behaviorType);

        IRegionBehavior CreateFromKey(string key);
    }

    /// <summary>
    /// The behaviours every new region gets, created per region through the container.
    /// </summary>
    public class RegionBehaviorFactory : IRegionBehaviorFactory
    {
        private readonly IContainerExtension _container;
        private readonly List<KeyValuePair<string, Type>> _types = new List<KeyValuePair<string, Type>>();

        public RegionBehaviorFactory(IContainerExtension container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        public void AddIfMissing(string behaviorKey, Type behaviorType)
        {
            if (behaviorKey == null) throw new ArgumentNullException(nameof(behaviorKey));
            if (behaviorType == null) throw new ArgumentNullException(nameof(behaviorType));
            if (!typeof(IRegionBehavior).IsAssignableFrom(behaviorType))
                throw new ArgumentException($"{behaviorType} is not an {nameof(IRegionBehavior)}.", nameof(behaviorType));
            if (ContainsKey(behaviorKey)) return;

            _types.Add(new KeyValuePair<string, Type>(behaviorKey, behaviorType));
        }

        private bool ContainsKey(string behaviorKey) => _types.Any(x => x.Key == behaviorKey);

        /// <summary>
        /// A key that was never added throws InvalidOperationException from First here, where Prism
        /// throws ArgumentException.
        /// </summary>
        public IRegionBehavior CreateFromKey(string key)
        {
            var type = _types.First(x => x.Key == key).Value;
            return (IRegionBehavior)_container.Resolve(type);
        }

        public IEnumerator<string> GetEnumerator() => _types.Select(x => x.Key).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public interface IRegionViewRegistry
    {
        event EventHandler<ViewRegisteredEventArgs> ContentRegistered;

        IEnumerable<object> GetContents(string regionName);

        void RegisterViewWithRegion(string regionName, Type viewType);
    }

    public class ViewRegisteredEventArgs : EventArgs
    {
        public ViewRegisteredEventArgs(string regionName, Func<object> getView)
        {
            RegionName = regionName;
            GetView = getView;
        }

        public string RegionName { get; }

        public Func<object> GetView { get; }
    }

    /// <summary>
    /// Views registered for a region name; each region of that name gets its own instances, created
    /// through the container and wired to their view models.
    /// </summary>
    public class RegionViewRegistry : IRegionViewRegistry
    {
        private readonly IContainerExtension _container;
        private readonly List<KeyValuePair<string, Type>> _registrations = new List<KeyValuePair<string, Type>>();

        public RegionViewRegistry(IContainerExtension container)
        {
            _container = container ?? throw new ArgumentNullException(nameof(container));
        }

        /// <summary>
        /// Handlers are held strongly in this stub, so each subscribed AutoPopulateRegionBehavior
        /// stays reachable from the registry; Prism keeps them through weak references.
        /// </summary>
        public event EventHandler<ViewRegisteredEventArgs> ContentRegistered;

        public IEnumerable<object> GetContents(string regionName)
        {
            return _registrations.Where(x => x.Key == regionName).ToList().Select(x => CreateView(x.Value)).ToList();
        }

        public void RegisterViewWithRegion(string regionName, Type viewType)
        {
            if (regionName == null) throw new ArgumentNullException(nameof(regionName));
            if (viewType == null) throw new ArgumentNullException(nameof(viewType));

            _registrations.Add(new KeyValuePair<string, Type>(regionName, viewType));
            ContentRegistered?.Invoke(this, new ViewRegisteredEventArgs(regionName, () => CreateView(viewType)));
        }

        private object CreateView(Type viewType)
        {
            object view = _container.Resolve(viewType);
            ViewModelLocator.WireIfNeeded(view);
            return view;
        }
    }

    /// <summary>
    /// Fills a region with the views registered for its name once it belongs to a region manager,
    /// and adds views registered later.
    /// </summary>
    public class AutoPopulateRegionBehavior : RegionBehavior
    {
        public const string BehaviorKey = "AutoPopulate";

        private readonly IRegionViewRegistry _regionViewRegistry;
        private bool _populated;

        public AutoPopulateRegionBehavior(IRegionViewRegistry regionViewRegistry)
        {
            _regionViewRegistry = regionViewRegistry ?? throw new ArgumentNullException(nameof(regionViewRegistry));
        }

        protected override void OnAttach()
        {
            Region.PropertyChanged += OnRegionPropertyChanged;
            _regionViewRegistry.ContentRegistered += OnContentRegistered;
            Populate();
        }

        private void OnRegionPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(IRegion.RegionManager)) Populate();
        }

        private void Populate()
        {
            // This stub waits for both a name and a region manager before populating, where Prism
            // starts as soon as the region has a name.
            if (_populated || Region.RegionManager == null || string.IsNullOrEmpty(Region.Name)) return;
            _populated = true;
            foreach (var view in _regionViewRegistry.GetContents(Region.Name))
            {
                Region.Add(view);
            }
        }

        private void OnContentRegistered(object sender, ViewRegisteredEventArgs e)
        {
            if (_populated && e.RegionName == Region.Name) Region.Add(e.GetView());
        }
    }
}
