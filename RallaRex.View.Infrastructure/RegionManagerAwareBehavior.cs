using System.Collections;
using System.Collections.Specialized;
using System.Windows;
using Prism.Regions;
using RallaRex.View.Interfaces;

namespace RallaRex.View.Infrastructure
{
    /// <summary>
    /// Hands the region manager a view was added with (its scoped one, else the region's) to the
    /// view and its data context when they are <see cref="IRegionManagerAware" />; takes it back on
    /// removal.
    /// </summary>
    public class RegionManagerAwareBehavior : RegionBehavior
    {
        protected override void OnAttach()
        {
            Region.Views.CollectionChanged += Views_CollectionChanged;
        }

        private void Views_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add)
            {
                Set(e.NewItems, true);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove)
            {
                Set(e.OldItems, false);
            }
        }

        private void Set(IList views, bool add)
        {
            foreach (object view in views)
            {
                IRegionManager regionManager = null;
                if (add)
                {
                    regionManager = (view is DependencyObject d ? RegionManager.GetRegionManager(d) : null) ?? Region.RegionManager;
                }

                if (view is IRegionManagerAware viewAware)
                {
                    viewAware.RegionManager = regionManager;
                }

                if ((view as FrameworkElement)?.DataContext is IRegionManagerAware dataContextAware)
                {
                    dataContextAware.RegionManager = regionManager;
                }
            }
        }
    }
}
