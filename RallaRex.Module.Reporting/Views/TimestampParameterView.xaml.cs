/*
 * Code-behind with no logic of its own: its constructor only loads the XAML layout via
 * InitializeComponent.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Reporting.Views
{
    /// <summary>
    /// Interaction logic for TimestampParameterView.xaml
    /// </summary>
    public partial class TimestampParameterView : UserControl
    {
        public TimestampParameterView()
        {
            InitializeComponent();
        }
    }
}
