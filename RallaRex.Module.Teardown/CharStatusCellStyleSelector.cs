/*
 * Picks a cell style for each DataOverrideViewModelWrapper row from its CharStatus value,
 * returning one of three Style properties that are assigned from markup.
 */
using System.Windows;
using System.Windows.Controls;

using RallaRex.Database.Interfaces.Enums;

using RallaRex.Module.Teardown.ViewModels.Wrappers;

namespace RallaRex.Module.Teardown
{
    public class CharStatusCellStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is DataOverrideViewModelWrapper viewModel)
            {
                switch (viewModel.CharStatus)
                {
                    case CharStatus.A:
                        return this.AcceptStyle;
                    case CharStatus.X:
                        return this.RejectedStyle;
                    case CharStatus.I:
                        return this.InProcessStyle;
                }
            }

            // Items of another type also end here and get null, so no style is chosen.
            return null;
        }

        public Style AcceptStyle { get; set; }

        public Style RejectedStyle { get; set; }

        public Style InProcessStyle { get; set; }
    }
}
