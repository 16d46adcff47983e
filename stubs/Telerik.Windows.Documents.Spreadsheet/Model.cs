// Stand-in for Telerik Documents' spreadsheet model (working): workbooks of worksheets whose cells hold
// values and number formats, as filled by the CSV import and read by the xlsx export and the spreadsheet control.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Telerik.Windows.Documents.Spreadsheet.Model.Protection;
using Telerik.Windows.Documents.Spreadsheet.PropertySystem;

namespace Telerik.Windows.Documents.Model
{
    /// <summary>
    /// Gives this namespace a public type, so that files importing it compile.
    /// </summary>
    public static class NamespaceMarker
    {
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.Model
{
    public class Workbook
    {
        public Workbook()
        {
            Worksheets = new WorksheetCollection();
        }

        public WorksheetCollection Worksheets { get; }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        private readonly List<Worksheet> _worksheets = new List<Worksheet>();

        internal WorksheetCollection()
        {
        }

        public Worksheet this[int index] => _worksheets[index];

        /// <summary>
        /// The sheet of that name, or null when the workbook has none.
        /// </summary>
        public Worksheet this[string name] =>
            _worksheets.FirstOrDefault(x => string.Equals(x.Name, name, StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Adds a sheet named "Sheet" followed by the first free number.
        /// </summary>
        public Worksheet Add()
        {
            var number = 1;
            while (this["Sheet" + number] != null)
            {
                number++;
            }

            var worksheet = new Worksheet("Sheet" + number);
            _worksheets.Add(worksheet);
            return worksheet;
        }

        public IEnumerator<Worksheet> GetEnumerator() => _worksheets.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class Worksheet
    {
        private readonly Dictionary<CellIndex, object> _values = new Dictionary<CellIndex, object>();
        private readonly Dictionary<CellIndex, CellValueFormat> _formats = new Dictionary<CellIndex, CellValueFormat>();

        internal Worksheet(string name)
        {
            Name = name;
            Columns = new ColumnSelections();
        }

        public string Name { get; }

        public bool IsProtected { get; private set; }

        public ColumnSelections Columns { get; }

        public object GetValue(int rowIndex, int columnIndex) =>
            _values.TryGetValue(new CellIndex(rowIndex, columnIndex), out var value) ? value : null;

        /// <summary>
        /// Sets a cell's value (text, number, date or bool); null or empty text empties the cell.
        /// </summary>
        public void SetValue(int rowIndex, int columnIndex, object value)
        {
            var index = new CellIndex(rowIndex, columnIndex);
            if (value == null || value is string text && text.Length == 0)
            {
                _values.Remove(index);
            }
            else
            {
                _values[index] = value;
            }
        }

        public CellValueFormat GetFormat(int rowIndex, int columnIndex) =>
            _formats.TryGetValue(new CellIndex(rowIndex, columnIndex), out var format) ? format : null;

        public void SetFormat(int rowIndex, int columnIndex, CellValueFormat format) =>
            _formats[new CellIndex(rowIndex, columnIndex)] = format;

        /// <summary>
        /// The smallest range holding every cell that has one of the given properties set; (0,0)-(0,0) when none has.
        /// Only the value property is kept per cell.
        /// </summary>
        public CellRange GetUsedCellRange(IEnumerable<IPropertyDefinition> propertyDefinitions)
        {
            var cells = propertyDefinitions.Contains(CellPropertyDefinitions.ValueProperty)
                ? _values.Keys.ToList()
                : new List<CellIndex>();
            if (cells.Count == 0)
            {
                return new CellRange(new CellIndex(0, 0), new CellIndex(0, 0));
            }

            return new CellRange(new CellIndex(cells.Min(x => x.RowIndex), cells.Min(x => x.ColumnIndex)),
                new CellIndex(cells.Max(x => x.RowIndex), cells.Max(x => x.ColumnIndex)));
        }

        /// <summary>
        /// Marks the sheet read-only; the control refuses edits of a protected sheet.
        /// </summary>
        public void Protect(string password, WorksheetProtectionOptions options)
        {
            IsProtected = true;
        }
    }

    public class ColumnSelections
    {
        public ColumnSelection this[int fromIndex, int toIndex] => new ColumnSelection();
    }

    public class ColumnSelection
    {
        /// <summary>
        /// Column widths are a matter of the control showing the sheet, which sizes its columns to their content;
        /// the model keeps no widths.
        /// </summary>
        public void AutoFitWidth()
        {
        }
    }

    /// <summary>
    /// A cell position, 0-based.
    /// </summary>
    public class CellIndex : IEquatable<CellIndex>
    {
        public CellIndex(int rowIndex, int columnIndex)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public int RowIndex { get; }

        public int ColumnIndex { get; }

        public bool Equals(CellIndex other) =>
            other != null && other.RowIndex == RowIndex && other.ColumnIndex == ColumnIndex;

        public override bool Equals(object obj) => Equals(obj as CellIndex);

        public override int GetHashCode() => HashCode.Combine(RowIndex, ColumnIndex);
    }

    public class CellRange
    {
        public CellRange(CellIndex fromIndex, CellIndex toIndex)
        {
            FromIndex = fromIndex;
            ToIndex = toIndex;
        }

        public CellIndex FromIndex { get; }

        public CellIndex ToIndex { get; }
    }

    public class CellValueFormat
    {
        public CellValueFormat(string formatString)
        {
            FormatString = formatString;
        }

        public string FormatString { get; }
    }

    public class CellSelectionStyle
    {
        public CellValueFormat Format { get; set; }
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.Model.Protection
{
    public class WorksheetProtectionOptions
    {
        public static WorksheetProtectionOptions Default { get; } = new WorksheetProtectionOptions();
    }
}

namespace Telerik.Windows.Documents.Spreadsheet.PropertySystem
{
    public interface IPropertyDefinition
    {
    }

    public static class CellPropertyDefinitions
    {
        public static readonly IPropertyDefinition ValueProperty = new PropertyDefinition();

        private class PropertyDefinition : IPropertyDefinition
        {
        }
    }
}
