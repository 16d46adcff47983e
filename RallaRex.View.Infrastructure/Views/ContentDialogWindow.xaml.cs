using Telerik.Windows.Controls;

namespace RallaRex.View.Infrastructure.Views
{
    /// <summary>
    /// The one dialog window that hosts every content dialog in its ContentDialogRegion; the
    /// RadWindow base lets it be shown again after its content closed it.
    /// </summary>
    public partial class ContentDialogWindow : RadWindow
    {
        public ContentDialogWindow()
        {
            this.InitializeComponent();
        }
    }
}
