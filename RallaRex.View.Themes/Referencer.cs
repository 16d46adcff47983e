/*
 * Holds typeof references to Telerik control types from the grid, charting, docking, pivot,
 * spreadsheet and reporting namespaces, which makes this assembly's metadata reference each
 * assembly that defines them.
 */
namespace RallaRex.View.Themes
{
    using Telerik.ReportViewer.Wpf;
    using Telerik.Windows.Controls;
    using Telerik.Windows.Controls.ChartView;
    using Telerik.Windows.Controls.Docking;
    using Telerik.Windows.Controls.Navigation;
    using Telerik.Windows.Controls.Pivot;
    using Telerik.Windows.Controls.Spreadsheet;

    public sealed class Referencer
    {
        private System.Type[] _types = new System.Type[]
        {
            typeof(RadGridView),
            typeof(RadChartBase),
            typeof(RadPropertyGrid),
            typeof(ReportViewer),
            typeof(RadWindowInteropHelper),
            typeof(RadDocking),
            typeof(RadPivotGrid),
            typeof(RadPivotFieldList),
            typeof(RadHeatMap),
            typeof(RadSpreadsheet),
        };

        /// <summary>
        /// Private, so no code outside the class can create an instance.
        /// </summary>
        private Referencer()
        {
        }
    }
}
