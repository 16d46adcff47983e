/*
 * Code-behind whose constructor loads the connection screen's XAML layout.
 */
namespace RallaRex.Module.Connection.Views
{
    public partial class ConnectionView
    {
        public ConnectionView()
        {
            InitializeComponent();
        }
    }
}
