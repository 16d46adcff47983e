/*
 * Code-behind whose constructor only loads the correlated polar plot view's XAML layout through
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Reporting.Views
{
    /// <summary>
    /// Interaction logic for PolarPlotCorrelatedView.xaml
    /// </summary>
    public partial class PolarPlotCorrelatedView : UserControl
    {
        public PolarPlotCorrelatedView()
        {
            InitializeComponent();
        }
    }
}
