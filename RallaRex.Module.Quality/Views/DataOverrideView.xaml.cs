/*
 * Code-behind whose constructor loads the data override view's XAML layout.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Quality.Views
{
    public partial class DataOverrideView : UserControl
    {
        public DataOverrideView()
        {
            this.InitializeComponent();
        }
    }
}
