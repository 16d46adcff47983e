/*
 * Code-behind for the dashboard view, which only loads its XAML markup.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Stream.Views
{
    public partial class DashboardView : UserControl
    {
        public DashboardView()
        {
            InitializeComponent();
        }
    }
}
