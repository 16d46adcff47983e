// Stand-in for Telerik Documents' CSV format provider (working): parses comma-separated text into a workbook.
using System.Collections.Generic;
using System.IO;
using System.Text;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv
{
    /// <summary>
    /// Parses the whole stream as comma-separated text into a new workbook's first sheet, storing
    /// each field as text in the cell at its row and column, with quotes, doubled quotes and CRLF
    /// handled while scanning.
    /// </summary>
    public class CsvFormatProvider
    {
        /// <summary>
        /// Reads the whole stream into one worksheet named "Sheet1"; each field's text goes into its cell.
        /// Fields may be double-quoted, holding commas, line breaks and "" for a quote.
        /// </summary>
        public Workbook Import(Stream input)
        {
            string text;
            using (var reader = new StreamReader(input, Encoding.UTF8, true, 4096, true))
            {
                text = reader.ReadToEnd();
            }

            var workbook = new Workbook();
            var worksheet = workbook.Worksheets.Add();
            var row = 0;
            var column = 0;
            var field = new StringBuilder();
            var quoted = false;
            var i = 0;
            while (i < text.Length)
            {
                var c = text[i++];
                if (quoted)
                {
                    if (c != '"')
                    {
                        field.Append(c);
                    }
                    else if (i < text.Length && text[i] == '"')
                    {
                        field.Append('"');
                        i++;
                    }
                    else
                    {
                        quoted = false;
                    }
                }
                else if (c == '"')
                {
                    quoted = true;
                }
                else if (c == ',')
                {
                    worksheet.SetValue(row, column++, field.ToString());
                    field.Clear();
                }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i < text.Length && text[i] == '\n')
                    {
                        i++;
                    }

                    worksheet.SetValue(row++, column, field.ToString());
                    field.Clear();
                    column = 0;
                }
                else
                {
                    field.Append(c);
                }
            }

            worksheet.SetValue(row, column, field.ToString());
            return workbook;
        }
    }
}
