using System;

namespace RallaRex.Module.Configuration.FileTemplate.Models
{
    /// <summary>
    /// Provided information to an associated worksheet on a select of a cell.
    /// </summary>
    public struct WorksheetSelection
    {
        /// <summary>The worksheet's name.</summary>
        public string WorksheetName { get; }
        /// <summary>Information about the cell's selection.</summary>
        public Telerik.Windows.Controls.Spreadsheet.Worksheets.Selection Selection { get; }

        /// <summary>
        /// A whitespace-only name is rejected as well, and both cases raise ArgumentNullException
        /// rather than ArgumentException.
        /// </summary>
        public WorksheetSelection(string worksheetName, Telerik.Windows.Controls.Spreadsheet.Worksheets.Selection selection)
        {
            if (string.IsNullOrWhiteSpace(worksheetName))
            {
                throw new ArgumentNullException(nameof(worksheetName));
            }

            this.WorksheetName = worksheetName;
            // Because this is a struct, default(WorksheetSelection) skips these checks and leaves
            // both properties null.
            this.Selection = selection ?? throw new ArgumentNullException(nameof(selection));
        }
    }
}
