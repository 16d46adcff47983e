/*
 * Code-behind for the Area History result grid. It hides the limit and status-char columns and
 * puts a status style selector on the measurement columns. It also exports the grid to an Excel
 * file chosen by the user. Export errors are caught and shown through the injected desktop alert
 * service. During export, text cells that parse as numbers or dates are written as typed values,
 * so the spreadsheet can sort and format them.
 */
using RallaRex.Module.Reporting.ViewModels;
using RallaRex.View.Infrastructure;
using RallaRex.View.Interfaces;
using Prism.Regions;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Microsoft.Win32;
using Telerik.Windows.Controls.GridView;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Serilog;

namespace RallaRex.Module.Reporting.Views
{
    /// <summary>
    /// Interaction logic for AreaDetailView.xaml
    /// </summary>
    public partial class AreaDetailView : UserControl
    {
        
        private readonly IDesktopAlertService _alertService;

        public AreaDetailView(IDesktopAlertService alertService)
        {
            // A null service fails here, at construction, rather than later during an export.
            _alertService = alertService ?? throw new ArgumentNullException(nameof(alertService));
            InitializeComponent();
        } 
        
        /// <summary>
        /// StartsWith matches any column whose unique name begins with one of the constants, so
        /// suffixed variants are treated alike. Every column outside the hidden and identity sets
        /// gets StatusStyleSelector.
        /// </summary>
        private void GridViewDataControl_OnAutoGeneratingColumn(object sender, GridViewAutoGeneratingColumnEventArgs e)
        {
            // The direct cast throws for a generated column that is not a GridViewBoundColumnBase.
            var column = (GridViewBoundColumnBase)e.Column;
            // Hide columns not used...
            if (e.Column.UniqueName.StartsWith(ReportConstants.CharStatus)
                || e.Column.UniqueName.StartsWith(ReportConstants.HighLimitValue)
                || e.Column.UniqueName.StartsWith(ReportConstants.LowLimitValue))
            {
                e.Cancel = true;
            }
            else if (!e.Column.UniqueName.StartsWith(ReportConstants.AreaDescription)
                     && !e.Column.UniqueName.StartsWith(ReportConstants.SerialNumber)
                     && !e.Column.UniqueName.StartsWith(ReportConstants.PartDescription)
                     && !e.Column.UniqueName.StartsWith(ReportConstants.Timestamp))
            {
                // Set our custom style selector
                column.CellStyleSelector = FindResource("StatusStyleSelector") as StyleSelector;
            }
        }

        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // The filter expands to "Excel Files (*.xlsx)|*.xlsx|All Files (*.*)|*.*", and index 1
            // selects the Excel entry.
            var sfd = new SaveFileDialog
            {
                DefaultExt = "xlsx",
                Filter = String.Format("{1} Files (*.{0})|*.{0}|All Files (*.*)|*.*", "xlsx", "Excel"),
                FilterIndex = 1
            };

            // ShowDialog returns bool?, so cancel and null both skip the export.
            if (sfd.ShowDialog() == true)
            {
                try
                {
                    // The using disposes the file stream even when ExportToXlsx throws.
                    using (var stream = sfd.OpenFile())
                    {
                        GridView.ExportToXlsx(stream, new GridViewDocumentExportOptions
                        {
                            ExportDefaultStyles = true,
                            ShowColumnHeaders = true
                        });
                    }
                }
                catch (Exception exception)
                {
                    _alertService.AddDesktopAlert(exception, true);
                }
            }
        }

        private void GridView_OnElementExportingToDocument(object sender, GridViewElementExportingToDocumentEventArgs e)
        {

            // Headers and other elements keep their default export.
            if (e.Element != ExportElement.DataCell)
            {
                return;
            }
            var cellEvent = (GridViewCellExportingEventArgs)e;
            // A number is tried first, so any value that parses as double is written as a number
            // and never reaches the date branch. Both parses use the current culture.
            if (double.TryParse(cellEvent.Value.ToString(), out var doubleValue))
            {
                e.Value = doubleValue;
            }

            else if (DateTime.TryParse(cellEvent.Value.ToString(), out var dateValue))
            {
                ((GridViewDocumentVisualExportParameters)e.VisualParameters).Style = new CellSelectionStyle()
                {
                    Format =
                        new CellValueFormat(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern + " " +
                                            CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern)
                };
                // Dates get a current-culture short date plus short time format, for example
                // "M/d/yyyy h:mm tt" under en-US.
                e.Value = dateValue;
            }
        }
    }
}
