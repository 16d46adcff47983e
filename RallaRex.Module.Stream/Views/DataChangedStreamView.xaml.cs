/*
 * Code-behind for the data-changed stream view, which only loads its XAML markup.
 */
using System.Windows.Controls;

namespace RallaRex.Module.Stream.Views
{
    public partial class DataChangedStreamView : UserControl
    {
        public DataChangedStreamView()
        {
            InitializeComponent();
        }
    }
}
