using System.Windows.Controls;

namespace RallaRex.View.Infrastructure.Views
{
    /// <summary>
    /// Status bar entry that opens the scanner history.
    /// </summary>
    public partial class ScannerHistoryStatusBarItemView : UserControl
    {
        public ScannerHistoryStatusBarItemView()
        {
            this.InitializeComponent();
        }
    }
}
