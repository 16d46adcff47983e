using System.Windows.Controls;

namespace RallaRex.Module.Configuration.Views
{
    /// <summary>
    /// Interaction logic for OperationsView
    /// </summary>
    public partial class OperationsView : UserControl
    {
        /// <summary>
        /// Registered for navigation by ConfigurationModule; all content comes from the XAML.
        /// </summary>
        public OperationsView()
        {
            InitializeComponent();
        }
    }
}
