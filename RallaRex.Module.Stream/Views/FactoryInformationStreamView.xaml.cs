/*
 * Code-behind for the factory information stream view. It loads its XAML and, when the grid
 * generates columns automatically, cancels the column for any property marked with
 * IgnoreDataMemberAttribute so that the column is not shown.
 */
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows.Controls;
using Telerik.Windows.Controls;

namespace RallaRex.Module.Stream.Views
{
    public partial class FactoryInformationStreamView : UserControl
    {
        public FactoryInformationStreamView()
        {
            InitializeComponent();
        }

        private void GridViewDataControl_OnAutoGeneratingColumn(object sender, GridViewAutoGeneratingColumnEventArgs e)
        {
            if (((PropertyDescriptor)e.ItemPropertyInfo.Descriptor).Attributes.OfType<IgnoreDataMemberAttribute>().Any())
            {
                e.Cancel = true;
            }
        }
    }
}
