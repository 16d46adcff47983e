using System.Windows.Controls;

namespace RallaRex.View.Infrastructure.Views
{
    /// <summary>
    /// The scanned values, docked beside the documents.
    /// </summary>
    public partial class ScannerHistoryView : UserControl
    {
        public ScannerHistoryView()
        {
            this.InitializeComponent();
        }
    }
}
