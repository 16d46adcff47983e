/*
 * Code-behind for the Collected Image History view; it only loads its XAML.
 */
using RallaRex.Module.Reporting.ViewModels;
using System.Windows.Controls;

namespace RallaRex.Module.Reporting.Views
{
    /// <summary>
    /// Interaction logic for CollectedImageDetailView.xaml
    /// </summary>
    public partial class CollectedImageDetailView : UserControl
    {
        public CollectedImageDetailView()
        {
            InitializeComponent();
        }
    }
}
