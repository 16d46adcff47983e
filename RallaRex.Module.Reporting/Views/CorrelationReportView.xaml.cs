/*
 * Code-behind for the correlation report grid. Limit and status-char columns are hidden. Every
 * other measurement column named "Parent|Child" is placed under a shared column group, and all
 * measurement columns get the status style selector.
 */
using RallaRex.Module.Reporting.ViewModels;
using RallaRex.View.Infrastructure;
using Prism.Regions;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace RallaRex.Module.Reporting.Views
{
    /// <summary>
    /// Interaction logic for CorrelationReportView.xaml
    /// </summary>
    public partial class CorrelationReportView : UserControl
    {
        public CorrelationReportView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Example: "Station A|Width" gets the header "Width" under group "Station A". The group is
        /// created the first time and reused for later columns with the same parent.
        /// </summary>
        private void GridViewDataControl_OnAutoGeneratingColumn(object sender, GridViewAutoGeneratingColumnEventArgs e)
        {
            var gridView = (RadGridView)sender;
            var column = (GridViewBoundColumnBase)e.Column;
            // Hide columns not used...
            if (column.UniqueName.StartsWith(ReportConstants.CharStatus)
                || column.UniqueName.StartsWith(ReportConstants.HighLimitValue)
                || column.UniqueName.StartsWith(ReportConstants.LowLimitValue))
            {
                e.Cancel = true;
            }
            else if (!column.UniqueName.StartsWith(ReportConstants.SerialNumber)
                     && !column.UniqueName.StartsWith(ReportConstants.PartDescription)
                     && !column.UniqueName.StartsWith(ReportConstants.Timestamp))
            {

                // Status columns skip the split but still receive the style selector below.
                if (!column.UniqueName.StartsWith(ReportConstants.Status))
                {
                    // Parent and child column names are separated by the '|' character.
                    var split = column.UniqueName.Split('|');
                    if (split.Length != 2)
                    {
                        // A name with no '|' or with more than one '|' throws, which stops column
                        // generation for that grid.
                        throw new ArgumentOutOfRangeException("uniqueName");
                    }
                    // Groups are looked up by Name, so each parent name is added only once.
                    var gridViewColumnGroup = gridView.ColumnGroups
                        .FirstOrDefault(x => x.Name == split[0]);
                    if (gridViewColumnGroup == null)
                    {
                        gridViewColumnGroup = new GridViewColumnGroup
                        {
                            Name = split[0],
                            Header = split[0]
                        };
                        gridView.ColumnGroups.Add(gridViewColumnGroup);
                    }

                    column.ColumnGroupName = split[0];
                    column.Header = split[1];
                }
                // Set our custom style selector
                column.CellStyleSelector = FindResource("StatusStyleSelector") as StyleSelector;

            } 


        }
    }
}
