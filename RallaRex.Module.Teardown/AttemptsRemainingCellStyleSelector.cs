/*
 * Chooses a cell style for each RoutingOverrideViewModelWrapper row from its AttemptsRemaining
 * count, returning one of three Style properties that are assigned from markup.
 */
using System.Windows;
using System.Windows.Controls;

using RallaRex.Module.Teardown.ViewModels.Wrappers;

namespace RallaRex.Module.Teardown
{
    public class AttemptsRemainingCellStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is RoutingOverrideViewModelWrapper viewModel)
            {
                // Counts above 1 give ManyRepairsStyle and exactly 1 gives OneRepairStyle; 0 or
                // any negative count falls to NotRepairableStyle.
                if (viewModel.AttemptsRemaining > 1)
                    return this.ManyRepairsStyle;
                else if (viewModel.AttemptsRemaining == 1)
                    return this.OneRepairStyle;
                else
                    return this.NotRepairableStyle;
            }

            // Items of any other type get null, so no style is chosen for them.
            return null;
        }

        public Style ManyRepairsStyle { get; set; }

        public Style OneRepairStyle { get; set; }

        public Style NotRepairableStyle { get; set; }
    }
}
