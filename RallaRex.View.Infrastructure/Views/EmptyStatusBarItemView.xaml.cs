using System.Windows.Controls;

namespace RallaRex.View.Infrastructure.Views
{
    /// <summary>
    /// Status bar filler; it has no view model.
    /// </summary>
    public partial class EmptyStatusBarItemView : UserControl
    {
        public EmptyStatusBarItemView()
        {
            this.InitializeComponent();
        }
    }
}
