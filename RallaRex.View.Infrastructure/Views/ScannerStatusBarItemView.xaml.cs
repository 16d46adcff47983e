using System.Windows.Controls;

namespace RallaRex.View.Infrastructure.Views
{
    /// <summary>
    /// Status bar entry with the scanner state; opens the scanner configuration.
    /// </summary>
    public partial class ScannerStatusBarItemView : UserControl
    {
        public ScannerStatusBarItemView()
        {
            this.InitializeComponent();
        }
    }
}
