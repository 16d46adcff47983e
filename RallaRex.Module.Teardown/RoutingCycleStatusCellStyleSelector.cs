/*
 * Picks a cell style for each RoutingOverrideViewModelWrapper row from its RoutingCycleStatus
 * value, returning one of three Style properties that are assigned from markup.
 */
using System.Windows;
using System.Windows.Controls;

using RallaRex.Database.Interfaces.Enums;
using RallaRex.Module.Teardown.ViewModels.Wrappers;

namespace RallaRex.Module.Teardown
{
    public class RoutingCycleStatusCellStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is RoutingOverrideViewModelWrapper viewModel)
            {
                switch (viewModel.RoutingCycleStatus)
                {
                    case RoutingCycleStatus.A:
                        return this.AcceptStyle;
                    case RoutingCycleStatus.X:
                        return this.RejectedStyle;
                    case RoutingCycleStatus.I:
                        return this.InProcessStyle;
                }
            }

            // Items that are not RoutingOverrideViewModelWrapper also get null, so no style is
            // chosen for them.
            return null;
        }

        public Style AcceptStyle { get; set; }

        public Style RejectedStyle { get; set; }

        public Style InProcessStyle { get; set; }
    }
}
