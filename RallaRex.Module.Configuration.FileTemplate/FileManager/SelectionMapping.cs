namespace RallaRex.FileManager.Interfaces
{
    /// <summary>
    /// A worksheet cell picked for a mapping; row and column are 0-based cell indices.
    /// </summary>
    public class SelectionMapping
    {
        public string WorksheetName { get; set; }

        public int? RowIndex { get; set; }

        public int? ColumnIndex { get; set; }
    }

    /// <summary>
    /// The cell that holds the value of one standard characteristic.
    /// </summary>
    public class StdCharSelectionMapping : SelectionMapping
    {
        public string StdCharName { get; set; }
    }
}
