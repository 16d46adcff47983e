using System.Windows.Controls;

namespace RallaRex.View.Infrastructure.Views
{
    /// <summary>
    /// Status bar entry with the program version.
    /// </summary>
    public partial class VersionStatusBarItemView : UserControl
    {
        public VersionStatusBarItemView()
        {
            this.InitializeComponent();
        }
    }
}
