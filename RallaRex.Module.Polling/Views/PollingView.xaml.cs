/*
 * Code-behind for the Workflows view that picks the context menu items and trims the property
 * grid's fields. When the Telerik context menu opens, it takes ContextMenuItems from the data
 * context of the clicked tree-list row if that implements IContextMenu, else from the clicked tree
 * list itself. If neither matches, ItemsSource is left as it was.
 */
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using RallaRex.View.Interfaces;
using Telerik.Windows;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace RallaRex.Module.Polling.Views
{
    public partial class PollingView : UserControl
    {
        public PollingView()
        {
            this.InitializeComponent();
        }

        private void RadContextMenu_OnOpening(object sender, RadRoutedEventArgs e)
        {
            var contextMenu = (RadContextMenu)sender;

            // The row is checked first, so a row's own menu wins over the menu of the list around
            // it.
            if (contextMenu.GetClickedElement<Telerik.Windows.Controls.TreeListView.TreeListViewRow>()?.DataContext is IContextMenu row)
            {
                contextMenu.ItemsSource = row.ContextMenuItems;
            }
            else if (contextMenu.GetClickedElement<RadTreeListView>()?.DataContext is IContextMenu menu)
            {
                contextMenu.ItemsSource = menu.ContextMenuItems;
            }
        }

        private void RadPropertyGrid_OnAutoGeneratingPropertyDefinition(object sender, AutoGeneratingPropertyDefinitionEventArgs e)
        {
            var propertyDescriptor = e.PropertyDefinition.PropertyDescriptor;
            // Properties marked IgnoreDataMember, which data-contract serialization skips, are
            // left out of the grid as well; definitions without a property descriptor are kept.
            if (null != propertyDescriptor && propertyDescriptor.Attributes.OfType<global::System.Runtime.Serialization.IgnoreDataMemberAttribute>().Any())
            {
                e.Cancel = true;
            }
        }
    }
}
