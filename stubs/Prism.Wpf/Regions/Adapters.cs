// Stands in for Prism.Wpf: region adapters (ContentControl, ItemsControl) and their mappings.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Controls;

namespace Prism.Regions
{
    public interface IRegionAdapter
    {
        IRegion Initialize(object regionTarget, string regionName);
    }

    /// <summary>
    /// Creates the region for a control, adapts the control to it and attaches the default
    /// behaviours.
    /// </summary>
    public abstract class RegionAdapterBase<T> : IRegionAdapter where T : class
    {
        protected RegionAdapterBase(IRegionBehaviorFactory regionBehaviorFactory)
        {
            RegionBehaviorFactory = regionBehaviorFactory ?? throw new ArgumentNullException(nameof(regionBehaviorFactory));
        }

        private IRegionBehaviorFactory RegionBehaviorFactory { get; }

        /// <summary>
        /// Unlike Prism, this stub does not store the region in the control's attached
        /// ObservableRegion property.
        /// </summary>
        private IRegion Initialize(T regionTarget, string regionName)
        {
            if (regionTarget == null) throw new ArgumentNullException(nameof(regionTarget));
            if (regionName == null) throw new ArgumentNullException(nameof(regionName));

            IRegion region = CreateRegion();
            region.Name = regionName;
            Adapt(region, regionTarget);
            foreach (string key in RegionBehaviorFactory)
            {
                if (!region.Behaviors.ContainsKey(key)) region.Behaviors.Add(key, RegionBehaviorFactory.CreateFromKey(key));
            }

            return region;
        }

        IRegion IRegionAdapter.Initialize(object regionTarget, string regionName)
        {
            // A wrong target type throws InvalidCastException here, where Prism throws
            // InvalidOperationException.
            return Initialize((T)regionTarget, regionName);
        }

        protected abstract void Adapt(IRegion region, T regionTarget);

        protected abstract IRegion CreateRegion();
    }

    /// <summary>
    /// One active view shown as the control's Content; the first view added becomes active.
    /// </summary>
    public class ContentControlRegionAdapter : RegionAdapterBase<ContentControl>
    {
        public ContentControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        {
        }

        /// <summary>
        /// Prism throws if the control already has or binds Content; this stub does not check.
        /// </summary>
        protected override void Adapt(IRegion region, ContentControl regionTarget)
        {
            region.ActiveViews.CollectionChanged += (s, e) => regionTarget.Content = region.ActiveViews.FirstOrDefault();
            region.Views.CollectionChanged += (s, e) =>
            {
                if (e.Action == NotifyCollectionChangedAction.Add && !region.ActiveViews.Any())
                {
                    region.Activate(e.NewItems[0]);
                }
            };
        }

        protected override IRegion CreateRegion() => new SingleActiveRegion();
    }

    /// <summary>
    /// All views active, shown as the control's items.
    /// </summary>
    public class ItemsControlRegionAdapter : RegionAdapterBase<ItemsControl>
    {
        public ItemsControlRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory) : base(regionBehaviorFactory)
        {
        }

        /// <summary>
        /// Unlike Prism, this stub neither moves existing items into the region nor throws when
        /// ItemsSource is already set.
        /// </summary>
        protected override void Adapt(IRegion region, ItemsControl regionTarget)
        {
            regionTarget.ItemsSource = region.Views;
        }

        protected override IRegion CreateRegion() => new AllActiveRegion();
    }

    /// <summary>
    /// Control type to adapter; a control takes the mapping of its nearest mapped base type.
    /// </summary>
    public class RegionAdapterMappings
    {
        private readonly Dictionary<Type, IRegionAdapter> _mappings = new Dictionary<Type, IRegionAdapter>();

        public void RegisterMapping(Type controlType, IRegionAdapter adapter)
        {
            if (controlType == null) throw new ArgumentNullException(nameof(controlType));
            if (adapter == null) throw new ArgumentNullException(nameof(adapter));
            if (_mappings.ContainsKey(controlType))
                throw new InvalidOperationException($"A region adapter is already mapped for {controlType}.");

            _mappings.Add(controlType, adapter);
        }

        public IRegionAdapter GetMapping(Type controlType)
        {
            for (var type = controlType; type != null; type = type.BaseType)
            {
                if (_mappings.TryGetValue(type, out var adapter)) return adapter;
            }

            throw new KeyNotFoundException($"No region adapter is mapped for {controlType}.");
        }
    }
}
