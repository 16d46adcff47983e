using System.Windows.Controls;

namespace RallaRex.Module.Reporting.Views
{
    /// <summary>
    /// Interaction logic for PolarPlotGraphView.xaml
    /// </summary>
    public partial class PolarPlotGraphView
    {
        /// <summary>
        /// No base class is named here; the XAML root supplies it for this partial class.
        /// </summary>
        public PolarPlotGraphView()
        {
            InitializeComponent();
        }
    }
}
