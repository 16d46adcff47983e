using System.Windows.Controls;

namespace RallaRex.Module.Reporting.Views
{
    /// <summary>
    /// Interaction logic for RejectMetricsParameterView.xaml
    /// </summary>
    public partial class RejectMetricsParameterView : UserControl
    {
        /// <summary>
        /// Has no content; only its type is passed as ReportParameterType for Reject Metrics.
        /// </summary>
        public RejectMetricsParameterView()
        {
            InitializeComponent();
        }
    }
}
