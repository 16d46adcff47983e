// Stands in for Prism.Wpf: regions and their view collections (Prism.Regions).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace Prism.Regions
{
    public interface IViewsCollection : IEnumerable<object>, INotifyCollectionChanged
    {
        bool Contains(object value);
    }

    public interface IRegion : INavigateAsync, INotifyPropertyChanged
    {
        string Name { get; set; }

        IViewsCollection Views { get; }

        IViewsCollection ActiveViews { get; }

        IRegionManager RegionManager { get; set; }

        IRegionBehaviorCollection Behaviors { get; }

        IRegionManager Add(object view);

        void Remove(object view);

        void Activate(object view);
    }

    /// <summary>
    /// Views of a region, kept in <see cref="ViewSortHintAttribute"/> order (views without a hint
    /// first, then by hint, ordinal; equal keys in insertion order).
    /// </summary>
    internal sealed class ViewsCollection : ObservableCollection<object>, IViewsCollection
    {
        internal void AddSorted(object view)
        {
            string hint = GetHint(view);
            int index = Count;
            for (int i = 0; i < Count; i++)
            {
                if (Compare(GetHint(this[i]), hint) > 0)
                {
                    index = i;
                    break;
                }
            }

            InsertItem(index, view);
        }

        private static string GetHint(object view)
        {
            return view?.GetType().GetCustomAttribute<ViewSortHintAttribute>()?.Hint;
        }

        private static int Compare(string x, string y)
        {
            if (x == null) return y == null ? 0 : -1;
            if (y == null) return 1;
            return string.CompareOrdinal(x, y);
        }
    }

    /// <summary>
    /// A region whose views may be active side by side.
    /// </summary>
    public class Region : IRegion
    {
        private readonly ViewsCollection _views = new ViewsCollection();
        private readonly ViewsCollection _activeViews = new ViewsCollection();
        private IRegionManager _regionManager;
        private IRegionNavigationService _navigationService;
        private string _name;

        public Region()
        {
            Behaviors = new RegionBehaviorCollection(this);
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get => _name;
            set
            {
                if (_name != null && _name != value)
                    throw new InvalidOperationException($"The region name '{_name}' cannot be changed.");
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public IViewsCollection Views => _views;

        public IViewsCollection ActiveViews => _activeViews;

        public IRegionBehaviorCollection Behaviors { get; }

        public IRegionManager RegionManager
        {
            get => _regionManager;
            set
            {
                if (ReferenceEquals(_regionManager, value)) return;
                _regionManager = value;
                OnPropertyChanged(nameof(RegionManager));
            }
        }

        public IRegionNavigationService NavigationService
        {
            get
            {
                if (_navigationService == null)
                {
                    _navigationService = (IRegionNavigationService)ContainerLocation.Resolve(typeof(IRegionNavigationService));
                    _navigationService.Region = this;
                }

                return _navigationService;
            }
        }

        /// <summary>
        /// Adds the view; a view that carries no region manager of its own gets the region's, so
        /// regions declared inside it register there.
        /// </summary>
        public virtual IRegionManager Add(object view)
        {
            if (view == null) throw new ArgumentNullException(nameof(view));
            if (_views.Contains(view)) throw new InvalidOperationException("The view is already in the region.");

            // Prism sets the view's attached RegionManager to the region's manager
            // unconditionally; this stub sets it only when the view has none and the region has
            // one.
            if (view is DependencyObject dependencyObject && RegionManager != null
                && Prism.Regions.RegionManager.GetRegionManager(dependencyObject) == null)
            {
                Prism.Regions.RegionManager.SetRegionManager(dependencyObject, RegionManager);
            }

            _views.AddSorted(view);
            return RegionManager;
        }

        /// <summary>
        /// Unlike Prism, removing a view here does not clear the view's attached RegionManager.
        /// </summary>
        public virtual void Remove(object view)
        {
            if (!_views.Contains(view)) throw new ArgumentException("The view is not in the region.", nameof(view));
            _activeViews.Remove(view);
            _views.Remove(view);
        }

        public virtual void Activate(object view)
        {
            if (!_views.Contains(view)) throw new ArgumentException("The view is not in the region.", nameof(view));
            if (!_activeViews.Contains(view)) _activeViews.AddSorted(view);
        }

        /// <summary>
        /// Deactivate is public in Prism; this stub lets only subclasses call it.
        /// </summary>
        protected void Deactivate(object view)
        {
            _activeViews.Remove(view);
        }

        public void RequestNavigate(Uri target, Action<NavigationResult> navigationCallback, NavigationParameters navigationParameters)
        {
            NavigationService.RequestNavigate(target, navigationCallback, navigationParameters);
        }

        private void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// A region with one active view at a time.
    /// </summary>
    public class SingleActiveRegion : Region
    {
        public override void Activate(object view)
        {
            foreach (var active in ActiveViews.Where(x => !ReferenceEquals(x, view)).ToList())
            {
                Deactivate(active);
            }

            base.Activate(view);
        }
    }

    /// <summary>
    /// A region whose views are all active.
    /// </summary>
    public class AllActiveRegion : Region
    {
        /// <summary>
        /// Prism's AllActiveRegion uses Views itself as ActiveViews; this stub keeps a separate
        /// collection and activates each view as it is added.
        /// </summary>
        public override IRegionManager Add(object view)
        {
            var manager = base.Add(view);
            Activate(view);
            return manager;
        }
    }
}
