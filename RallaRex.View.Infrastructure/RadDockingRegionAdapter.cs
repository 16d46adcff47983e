using System;
using Prism.Regions;
using Telerik.Windows.Controls;

namespace RallaRex.View.Infrastructure
{
    /// <summary>
    /// Region adapter for <see cref="RadDocking" />: each view of the region becomes a pane made by
    /// <see cref="ShellDockingPanesFactory" />, and a pane the user closes takes its view out of the
    /// region.
    /// </summary>
    public class RadDockingRegionAdapter : RegionAdapterBase<RadDocking>
    {
        public RadDockingRegionAdapter(IRegionBehaviorFactory regionBehaviorFactory)
            : base(regionBehaviorFactory)
        {
        }

        protected override void Adapt(IRegion region, RadDocking regionTarget)
        {
            if (region == null) throw new ArgumentNullException(nameof(region));
            if (regionTarget == null) throw new ArgumentNullException(nameof(regionTarget));

            regionTarget.DockingPanesFactory = new ShellDockingPanesFactory();
            regionTarget.PanesSource = region.Views;
            regionTarget.PaneClosed += (sender, e) =>
            {
                if (e.Pane.Content != null && region.Views.Contains(e.Pane.Content))
                {
                    region.Remove(e.Pane.Content);
                }
            };
        }

        protected override IRegion CreateRegion()
        {
            return new AllActiveRegion();
        }
    }
}
