using System.Windows.Controls;

namespace RallaRex.DataStream.Views
{
    /// <summary>
    /// Data-write log rows between two timestamps.
    /// </summary>
    public partial class WriteDataLogView : UserControl
    {
        public WriteDataLogView()
        {
            InitializeComponent();
        }
    }
}
