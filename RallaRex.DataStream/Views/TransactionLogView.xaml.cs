using System.Windows.Controls;

namespace RallaRex.DataStream.Views
{
    /// <summary>
    /// Transaction log screen (title only).
    /// </summary>
    public partial class TransactionLogView : UserControl
    {
        public TransactionLogView()
        {
            InitializeComponent();
        }
    }
}
