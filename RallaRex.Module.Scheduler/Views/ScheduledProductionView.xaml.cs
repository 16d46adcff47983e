/*
 * Code-behind with no logic of its own: the constructor only calls InitializeComponent to load the
 * XAML-defined layout.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Scheduler.Views
{
    /// <summary>
    /// Interaction logic for ScheduledProductionView.xaml
    /// </summary>
    public partial class ScheduledProductionView : UserControl
    {
        public ScheduledProductionView()
        {
            InitializeComponent();
        }
    }
}
