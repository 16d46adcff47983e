/*
 * Code-behind for the pivot table view that every DynamicPivotReport menu entry opens. It only
 * loads its XAML; this class does not read the report name or the parameter view type passed
 * during navigation.
 */
using Prism.Regions;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using RallaRex.Module.Reporting.ViewModels;
using Telerik.Pivot.Core;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Data.Export;
using Microsoft.Win32;
using System.Web;
using RallaRex.View.Infrastructure;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using RallaRex.View.Interfaces;
using Telerik.Windows.Controls.Export;
using Telerik.Windows.Controls.Pivot;
using static Telerik.Windows.Controls.RadPivotGridSettingsProvider;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.Data;

namespace RallaRex.Module.Reporting.Views
{
    /// <summary>
    /// Interaction logic for PivotView.xaml
    /// </summary>
    public partial class PivotView : UserControl
    {

        public PivotView()
        {
            InitializeComponent();
        }
    }
}
