using System.Windows.Controls;

namespace RallaRex.Module.Authorization.Views
{
    /// <summary>
    /// Interaction logic for UserStatusBarView.xaml
    /// </summary>
    public partial class UserStatusBarView : UserControl
    {
        public UserStatusBarView()
        {
            InitializeComponent();
        }
    }
}
