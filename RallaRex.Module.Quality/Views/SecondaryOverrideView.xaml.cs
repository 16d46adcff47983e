/*
 * Code-behind whose constructor loads the secondary override view's XAML layout.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Quality.Views
{
    public partial class SecondaryOverrideView : UserControl
    {
        public SecondaryOverrideView()
        {
            this.InitializeComponent();
        }
    }
}
