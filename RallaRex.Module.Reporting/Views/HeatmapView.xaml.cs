/*
 * Code-behind for the heatmap view. Its only handler keeps properties marked IgnoreDataMember out
 * of the property grid.
 */
using Microsoft.Win32;
using RallaRex.Module.Reporting.ViewModels;
using RallaRex.View.Interfaces;
using Prism.Mvvm;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Data.PropertyGrid;
using Serilog;

namespace RallaRex.Module.Reporting.Views
{
    /// <summary>
    /// Interaction logic for HeatmapView.xaml
    /// </summary>
    public partial class HeatmapView : UserControl
    {

        public HeatmapView()
        {
            InitializeComponent();
        }

        private void RadPropertyGrid_OnAutoGeneratingPropertyDefinition(object sender, AutoGeneratingPropertyDefinitionEventArgs e)
        {
            // Definitions without a descriptor are kept unchanged.
            if (e.PropertyDefinition.PropertyDescriptor == null)
            {
                return;
            }

            // Any IgnoreDataMemberAttribute on the property cancels its definition, so the
            // property gets no row in the grid.
            var dataMemberAttributes = e.PropertyDefinition.PropertyDescriptor.Attributes.OfType<IgnoreDataMemberAttribute>();
            if (dataMemberAttributes.Any())
            {
                e.Cancel = true;
            }
        }
    }
}
