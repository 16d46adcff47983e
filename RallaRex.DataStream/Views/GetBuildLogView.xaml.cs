using System.Windows.Controls;

namespace RallaRex.DataStream.Views
{
    /// <summary>
    /// Build-check log rows between two timestamps.
    /// </summary>
    public partial class GetBuildLogView : UserControl
    {
        public GetBuildLogView()
        {
            InitializeComponent();
        }
    }
}
