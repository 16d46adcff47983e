/*
 * Hosts the application shell, which is placed into ShellRegion; its sort hint places it late
 * among sorted views.
 */
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Controls;
using Prism.Mvvm;
using Prism.Regions;
using Telerik.Windows.Controls;

namespace RallaRex.DataStream.Views
{
    [ViewSortHint("999")]
    public partial class ShellView : UserControl
    {
        public ShellView()
        {
            InitializeComponent();
        }
    }
}
