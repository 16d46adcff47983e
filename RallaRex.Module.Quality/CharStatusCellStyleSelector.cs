using System.Windows.Controls;
using System.Windows;
using RallaRex.Database.Interfaces.Enums;
using RallaRex.Module.Quality.ViewModels.Wrappers;

namespace RallaRex.Module.Quality
{
    public class CharStatusCellStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is DataOverrideViewModelWrapper dataOverrideViewModelWrapper)
            {
                switch (dataOverrideViewModelWrapper.CharStatus)
                {
                    case CharStatus.A:
                        return AcceptStyle;
                    case CharStatus.I:
                        return InProcessStyle;
                    case CharStatus.X:
                        return RejectedStyle;
                }
            }

            // Any other item type, or any other status value, returns null, so no style is
            // selected.
            return null;
        }

        public Style AcceptStyle { get; set; }

        public Style RejectedStyle { get; set; }

        public Style InProcessStyle { get; set; }
    }
}
