/*
 * Code-behind of the logout status bar control. Its constructor only loads the control's XAML.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Authorization.Views
{
    /// <summary>
    /// Interaction logic for LogoutStatusBarView.xaml
    /// </summary>
    public partial class LogoutStatusBarView : UserControl
    {
        public LogoutStatusBarView()
        {
            InitializeComponent();
        }
    }
}
