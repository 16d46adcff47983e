// Stand-in for Telerik Documents' xlsx format provider (working): writes a workbook through ClosedXML.
using System;
using System.IO;
using ClosedXML.Excel;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.Documents.Spreadsheet.PropertySystem;

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.OpenXml.Xlsx
{
    /// <summary>
    /// Copies every worksheet into a ClosedXML workbook cell by cell, from (0,0) through the last
    /// used row and column, converting each value to a ClosedXML value and copying number formats,
    /// then saves it to the stream.
    /// </summary>
    public class XlsxFormatProvider
    {
        /// <summary>
        /// Writes every sheet with its typed values and cell formats; ClosedXML counts rows and columns from 1.
        /// </summary>
        public void Export(Workbook workbook, Stream output)
        {
            using (var document = new XLWorkbook())
            {
                foreach (var worksheet in workbook.Worksheets)
                {
                    var sheet = document.Worksheets.Add(worksheet.Name);
                    var used = worksheet.GetUsedCellRange(new[] {CellPropertyDefinitions.ValueProperty});
                    for (var row = 0; row <= used.ToIndex.RowIndex; row++)
                    {
                        for (var column = 0; column <= used.ToIndex.ColumnIndex; column++)
                        {
                            var cell = sheet.Cell(row + 1, column + 1);
                            cell.Value = ToCellValue(worksheet.GetValue(row, column));
                            var format = worksheet.GetFormat(row, column);
                            if (format != null)
                            {
                                cell.Style.NumberFormat.Format = format.FormatString;
                            }
                        }
                    }
                }

                document.SaveAs(output);
            }
        }

        private static XLCellValue ToCellValue(object value)
        {
            switch (value)
            {
                case null:
                    return Blank.Value;
                case DateTime date:
                    return date;
                case bool flag:
                    return flag;
                case string text:
                    return text;
                case IConvertible number when !(value is char):
                    return number.ToDouble(null);
                default:
                    return value.ToString();
            }
        }
    }
}
