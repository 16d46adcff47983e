using RallaRex.Database.Interfaces.Enums;
using RallaRex.Module.Quality.ViewModels.Wrappers;
using System.Windows;
using System.Windows.Controls;

namespace RallaRex.Module.Quality
{
    public class AnalyticsCycleStatusCellStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is RoutingResetViewModelWrapper routingResetViewModelWrapper)
            {
                switch (routingResetViewModelWrapper.AnalyticsCycleStatus)
                {
                    case RoutingCycleStatus.A:
                        return AcceptStyle;
                    case RoutingCycleStatus.I:
                        return InProcessStyle;
                    case RoutingCycleStatus.X:
                        return RejectedStyle;
                }
            }

            // Any other item type, or any other status value, falls through to null, which selects
            // no style for the cell.
            return null;
        }

        public Style AcceptStyle { get; set; }

        public Style RejectedStyle { get; set; }

        public Style InProcessStyle { get; set; }
    }
}
