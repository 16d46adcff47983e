using System.Windows.Controls;

namespace RallaRex.Module.Configuration.Views
{
    /// <summary>
    /// Interaction logic for RejectReasonView
    /// </summary>
    public partial class RejectReasonView : UserControl
    {
        /// <summary>
        /// Registered for navigation by ConfigurationModule; all content comes from the XAML.
        /// </summary>
        public RejectReasonView()
        {
            InitializeComponent();
        }
    }
}
