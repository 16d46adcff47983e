/*
 * Code-behind whose constructor loads the polling transactions view's XAML layout.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Polling.Views
{
    public partial class PollingTransactionsView : UserControl
    {
        public PollingTransactionsView()
        {
            this.InitializeComponent();
        }
    }
}
