using System.Windows.Controls;

namespace RallaRex.Module.Reporting.Views
{
    /// <summary>
    /// Interaction logic for RejectMetricsParameterView.xaml
    /// </summary>
    public partial class RejectMetricsParameterView : UserControl
    {
        /// <summary>
        /// Time range and pivot grid of Reject Metrics; its type is passed as ReportParameterType.
        /// </summary>
        public RejectMetricsParameterView()
        {
            InitializeComponent();
        }
    }
}
