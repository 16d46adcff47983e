/*
 * Code-behind that only loads the view's XAML-defined content through InitializeComponent.
 */
using System.Windows.Controls;

using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Primitives;

namespace RallaRex.Module.Teardown.Views
{
    public partial class TeardownView : UserControl
    {
        public TeardownView()
        {
            this.InitializeComponent();
        }
    }
}
