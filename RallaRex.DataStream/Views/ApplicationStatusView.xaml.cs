using System.Windows.Controls;

namespace RallaRex.DataStream.Views
{
    /// <summary>
    /// Status tiles from Workflow.GetStatus.
    /// </summary>
    public partial class ApplicationStatusView : UserControl
    {
        public ApplicationStatusView()
        {
            InitializeComponent();
        }
    }
}
