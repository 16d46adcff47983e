using System.Windows.Controls;

namespace RallaRex.Module.Configuration.Views
{
    /// <summary>
    /// Interaction logic for PartTypesView
    /// </summary>
    public partial class PartTypesView : UserControl
    {
        /// <summary>
        /// Registered for navigation by ConfigurationModule; all content comes from the XAML.
        /// </summary>
        public PartTypesView()
        {
            InitializeComponent();
        }
    }
}
