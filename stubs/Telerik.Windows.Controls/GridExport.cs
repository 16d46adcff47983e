// Stand-in for Telerik UI for WPF: xlsx export of the grid view through the Documents model.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace Telerik.Windows.Controls
{
    /// <summary>How an exported cell looks in the document.</summary>
    public partial class GridViewDocumentVisualExportParameters
    {
        public CellSelectionStyle Style { get; set; }
    }

    public partial class RadGridView
    {
        /// <summary>
        /// Writes the visible columns (a header row when asked) and the rows as an xlsx workbook; each data cell's
        /// text goes through ElementExportingToDocument, and the value and format it returns are written.
        /// </summary>
        public void ExportToXlsx(Stream stream, GridViewDocumentExportOptions options)
        {
            var workbook = new Workbook();
            Worksheet sheet = workbook.Worksheets.Add();
            List<GridViewBoundColumnBase> columns = this._columns
                .Where(c => c.DataGridColumn.Visibility == Visibility.Visible)
                .OrderBy(c => c.DataGridColumn.DisplayIndex)
                .ToList();
            int row = 0;
            if (options?.ShowColumnHeaders != false)
            {
                for (int c = 0; c < columns.Count; c++)
                {
                    sheet.SetValue(row, c, columns[c].DataGridColumn.Header?.ToString());
                }

                row++;
            }

            foreach (object item in this.Items)
            {
                for (int c = 0; c < columns.Count; c++)
                {
                    var parameters = new GridViewDocumentVisualExportParameters();
                    var args = new GridViewCellExportingEventArgs
                    {
                        Element = ExportElement.DataCell,
                        Value = CellValue(item, columns[c])?.ToString() ?? string.Empty,
                        VisualParameters = parameters,
                    };
                    this.OnElementExportingToDocument(args);
                    sheet.SetValue(row, c, args.Value);
                    if (parameters.Style?.Format != null)
                    {
                        sheet.SetFormat(row, c, parameters.Style.Format);
                    }
                }

                row++;
            }

            new XlsxFormatProvider().Export(workbook, stream);
        }

        private static object CellValue(object item, GridViewBoundColumnBase column)
        {
            if (column.Descriptor != null)
            {
                return column.Descriptor.GetValue(item);
            }

            // Dynamic rows are read through their string indexer.
            return item?.GetType().GetProperty("Item", new[] { typeof(string) })?.GetValue(item, new object[] { column.UniqueName });
        }
    }

    public partial class GridViewBoundColumnBase
    {
        internal PropertyDescriptor Descriptor { get; set; }
    }
}
