/*
 * Code-behind whose constructor loads the polling health view's XAML layout.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Polling.Views
{
    public partial class PollingHealthView : UserControl
    {
        public PollingHealthView()
        {
            this.InitializeComponent();
        }
    }
}
