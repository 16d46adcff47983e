/*
 * Code-behind whose constructor loads the identifier status view's XAML layout.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Quality.Views
{
    public partial class IdentifierStatusView : UserControl
    {
        public IdentifierStatusView()
        {
            this.InitializeComponent();
        }
    }
}
