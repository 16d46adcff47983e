/*
 * Code-behind for the view that every DynamicReport menu entry opens. It only loads its XAML, and
 * this class does not read the report name or type parameters.
 */
using RallaRex.Module.Reporting.ViewModels;
using Prism.Regions;
using System.Windows.Controls;
using RallaRex.View.Infrastructure;
using Telerik.Windows.Documents.Model;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using RallaRex.View.Interfaces;
using Telerik.Windows.Controls.Export;
using Microsoft.Win32;

namespace RallaRex.Module.Reporting.Views
{
    /// <summary>
    /// Interaction logic for DynamicReportView.xaml
    /// </summary>
    public partial class DynamicReportView : UserControl
    {
        public DynamicReportView()
        {                  
            InitializeComponent();
        }
    }
}
