using System.Windows.Controls;

namespace RallaRex.Module.Configuration.Views
{
    /// <summary>
    /// Interaction logic for RouteView
    /// </summary>
    public partial class RouteView : UserControl
    {
        /// <summary>
        /// Registered for navigation by ConfigurationModule; all content comes from the XAML.
        /// </summary>
        public RouteView()
        {
            InitializeComponent();
        }
    }
}
