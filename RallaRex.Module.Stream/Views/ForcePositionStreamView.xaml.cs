/*
 * Code-behind for a view with a Telerik grid that generates its columns automatically. The handler
 * cancels the column for any property marked with IgnoreDataMemberAttribute, so those properties
 * stay hidden in the grid.
 */
using System.ComponentModel;
using System.Linq;
using Telerik.Windows.Controls;

namespace RallaRex.Module.Stream.Views
{
    public partial class ForcePositionStreamView
    {
        public ForcePositionStreamView()
        {
            InitializeComponent();
        }

        private void GridViewDataControl_OnAutoGeneratingColumn(object sender, GridViewAutoGeneratingColumnEventArgs e)
        {
            // The cast requires the item descriptor to be a PropertyDescriptor; any other
            // descriptor type throws InvalidCastException.
            if (((PropertyDescriptor)e.ItemPropertyInfo.Descriptor).Attributes.OfType<System.Runtime.Serialization.IgnoreDataMemberAttribute>().Any())
            {
                e.Cancel = true;
            }
        }
    }
}
