using System.Windows.Controls;

namespace RallaRex.Module.Reporting.Views
{
    /// <summary>
    /// Interaction logic for PolarPlotView.xaml
    /// </summary>
    public partial class PolarPlotView : UserControl
    {
        public PolarPlotView()
        {
            InitializeComponent();
        }
    }
}
