/*
 * Code-behind with no logic of its own: the constructor only loads the control's XAML layout.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Reporting.Views
{
    /// <summary>
    /// Interaction logic for QualityParameterView.xaml
    /// </summary>
    public partial class QualityParameterView : UserControl
    {
        public QualityParameterView()
        {
            InitializeComponent();
        }
    }
}
