using System.Windows.Controls;

namespace RallaRex.Module.Reporting.Views
{
    /// <summary>
    /// Interaction logic for AreaDetailParameterView.xaml
    /// </summary>
    public partial class AreaDetailParameterView : UserControl
    {
        /// <summary>
        /// Has no content; only its type is passed as ReportParameterType for Area History.
        /// </summary>
        public AreaDetailParameterView()
        {
            InitializeComponent();
        }
    }
}
