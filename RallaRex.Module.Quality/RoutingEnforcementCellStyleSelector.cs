/*
 * Chooses a cell style for a RoutingResetViewModelWrapper row from its RouteEnforcement value. B
 * maps to BypassedStyle, R to RequiredStyle and O to OptionalStyle, each assigned from outside
 * through a property.
 */
using RallaRex.Database.Interfaces.Enums;
using RallaRex.Module.Quality.ViewModels.Wrappers;
using System.Windows;
using System.Windows.Controls;

namespace RallaRex.Module.Quality
{
    public class RoutingEnforcementCellStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is RoutingResetViewModelWrapper routingResetViewModelWrapper)
            {
                switch (routingResetViewModelWrapper.RouteEnforcement)
                {
                    case RoutingEnforcement.B:
                        return BypassedStyle;
                    case RoutingEnforcement.R:
                        return RequiredStyle;
                    case RoutingEnforcement.O:
                        return OptionalStyle;
                }
            }

            // Any other item type or enforcement value returns null, so the cell gets no selected
            // style.
            return null;
        }

        public Style RequiredStyle { get; set; }

        public Style OptionalStyle { get; set; }

        public Style BypassedStyle { get; set; }
    }
}
