using System.Windows.Controls;

namespace RallaRex.Module.Configuration.Views
{
    /// <summary>
    /// Interaction logic for CharacteristicsView
    /// </summary>
    public partial class CharacteristicsView : UserControl
    {
        /// <summary>
        /// Registered for navigation by ConfigurationModule; all content comes from the XAML.
        /// </summary>
        public CharacteristicsView()
        {
            InitializeComponent();
        }
    }
}
