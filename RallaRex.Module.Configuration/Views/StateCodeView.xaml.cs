using System.Windows.Controls;

namespace RallaRex.Module.Configuration.Views
{
    /// <summary>
    /// Interaction logic for StateCodeView
    /// </summary>
    public partial class StateCodeView : UserControl
    {
        /// <summary>
        /// Registered for navigation by ConfigurationModule; all content comes from the XAML.
        /// </summary>
        public StateCodeView()
        {
            InitializeComponent();
        }
    }
}
