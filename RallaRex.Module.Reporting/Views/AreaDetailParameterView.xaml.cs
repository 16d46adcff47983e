using System.Windows.Controls;

namespace RallaRex.Module.Reporting.Views
{
    /// <summary>
    /// Interaction logic for AreaDetailParameterView.xaml
    /// </summary>
    public partial class AreaDetailParameterView : UserControl
    {
        /// <summary>
        /// Area and time range of Area History; its type is passed as ReportParameterType.
        /// </summary>
        public AreaDetailParameterView()
        {
            InitializeComponent();
        }
    }
}
