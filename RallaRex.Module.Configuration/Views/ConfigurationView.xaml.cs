using System.Windows.Controls;

namespace RallaRex.Module.Configuration.Views
{
    /// <summary>
    /// Interaction logic for ConfigurationView
    /// </summary>
    public partial class ConfigurationView : UserControl
    {
        /// <summary>
        /// Registered for navigation by ConfigurationModule; all content comes from the XAML.
        /// </summary>
        public ConfigurationView()
        {
            InitializeComponent();
        }
    }
}
