using System.Windows;

namespace RallaRex.View.Infrastructure.Views
{
    /// <summary>
    /// Window shown while the modules load.
    /// </summary>
    public partial class SplashWindow : Window
    {
        public SplashWindow()
        {
            this.InitializeComponent();
        }
    }
}
