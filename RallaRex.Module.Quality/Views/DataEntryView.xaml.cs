/*
 * Code-behind whose constructor loads the data entry view's XAML layout.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Quality.Views
{
    public partial class DataEntryView : UserControl
    {
        public DataEntryView()
        {
            this.InitializeComponent();
        }
    }
}
