/*
 * Picks a cell style for each RoutingOverrideViewModelWrapper row from its RoutingEnforcement
 * value, returning one of three Style properties that are assigned from markup.
 */
using System.Windows;
using System.Windows.Controls;

using RallaRex.Database.Interfaces.Enums;

using RallaRex.Module.Teardown.ViewModels.Wrappers;

namespace RallaRex.Module.Teardown
{
    public class RoutingEnforcementCellStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is RoutingOverrideViewModelWrapper viewModel)
            {
                // Only R, O and B are mapped here; any other RoutingEnforcement value falls
                // through to the null return below.
                switch (viewModel.RoutingEnforcement)
                {
                    case RoutingEnforcement.R:
                        return this.RequiredStyle;
                    case RoutingEnforcement.O:
                        return this.OptionalStyle;
                    case RoutingEnforcement.B:
                        return this.BypassedStyle;
                }
            }

            // Items of another type also get null, so no style is chosen for them.
            return null;
        }

        public Style RequiredStyle { get; set; }

        public Style OptionalStyle { get; set; }

        public Style BypassedStyle { get; set; }
    }
}
