/*
 * Code-behind whose constructor loads this status bar item's XAML layout.
 */
namespace RallaRex.Module.Connection.Views
{
    public partial class DatabaseConnectionStatusBarItemView
    {
        public DatabaseConnectionStatusBarItemView()
        {
            InitializeComponent();
        }
    }
}
