using System.Windows.Controls;

namespace RallaRex.View.Infrastructure.Views
{
    /// <summary>
    /// Scanner settings, shown in the content dialog.
    /// </summary>
    public partial class ScannerConfigurationView : UserControl
    {
        public ScannerConfigurationView()
        {
            this.InitializeComponent();
        }
    }
}
