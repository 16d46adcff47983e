/*
 * Code-behind whose constructor loads the routing reset view's XAML layout.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Quality.Views
{
    public partial class RoutingResetView : UserControl
    {
        public RoutingResetView()
        {
            this.InitializeComponent();
        }
    }
}
