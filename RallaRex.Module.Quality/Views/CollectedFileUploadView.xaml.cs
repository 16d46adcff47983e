/*
 * Code-behind whose constructor loads the collected file upload view's XAML layout.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Quality.Views
{
    public partial class CollectedFileUploadView : UserControl
    {
        public CollectedFileUploadView()
        {
            this.InitializeComponent();
        }
    }
}
