/*
 * Code-behind with no logic of its own: the constructor only loads the control's XAML layout via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Updater.Views
{
    /// <summary>
    /// Interaction logic for AutoUpdaterStatusBarItemView.xaml
    /// </summary>
    public partial class AutoUpdaterStatusBarItemView : UserControl
    {
        public AutoUpdaterStatusBarItemView()
        {
            InitializeComponent();
        }
    }
}
