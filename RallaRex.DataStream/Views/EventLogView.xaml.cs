using System.Windows.Controls;

namespace RallaRex.DataStream.Views
{
    /// <summary>
    /// Event log rows between two timestamps.
    /// </summary>
    public partial class EventLogView : UserControl
    {
        public EventLogView()
        {
            InitializeComponent();
        }
    }
}
