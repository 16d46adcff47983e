/*
 * Once attached to a Prism region, the behavior watches the region's view collection. For each
 * view taken out, it calls Cleanup on the view and on its data context when they implement
 * ICleanup.
 */
using System.Collections.Specialized;
using System.Windows;
using Prism.Regions;
using RallaRex.View.Interfaces;

namespace RallaRex.View.Infrastructure
{
    /// <summary>
    /// Cleans up a view, and its data context, when the view leaves the region.
    /// </summary>
    public class CleanupRegionBehavior : RegionBehavior
    {
        protected override void OnAttach()
        {
            Region.Views.CollectionChanged += Views_CollectionChanged;
        }

        private static void Views_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Only removals lead to cleanup; other actions, such as Add, Replace or Reset, are
            // ignored.
            if (e.Action != NotifyCollectionChangedAction.Remove)
            {
                return;
            }

            foreach (object view in e.OldItems)
            {
                (view as ICleanup)?.Cleanup();

                object dataContext = (view as FrameworkElement)?.DataContext;
                // A view that is its own data context gets Cleanup once, not twice.
                if (dataContext != view)
                {
                    (dataContext as ICleanup)?.Cleanup();
                }
            }
        }
    }
}
