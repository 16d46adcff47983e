/*
 * Code-behind whose constructor only loads the control's XAML layout.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Teardown.Views
{
    public partial class TeardownInstructionView : UserControl
    {
        public TeardownInstructionView()
        {
            this.InitializeComponent();
        }
    }
}
