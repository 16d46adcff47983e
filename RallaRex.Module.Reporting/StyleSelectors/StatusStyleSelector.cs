/*
 * Chooses a Telerik grid cell style from a single-character status code. 'A' gives AcceptStyle,
 * 'I' gives InProcessStyle, 'X' gives RejectStyle, and anything else gives DefaultStyle. A cell in
 * the status column is judged first by its own value. If that gives no match, every cell is judged
 * by a companion value stored in the same row, under a key built from the CharStatus prefix and
 * the column's unique name. The four styles are plain settable properties that must be assigned
 * from outside.
 */
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls.GridView;

namespace RallaRex.Module.Reporting.StyleSelectors
{
    public class StatusStyleSelector : StyleSelector
    {
        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (container is GridViewCell cell)
            {
                // get each row record/item for the grid
                if (item is DynamicRow row)
                {
                    // Only the status column reads its own value as a code. Every other column
                    // goes straight to the companion lookup below.
                    if (cell.Column.UniqueName == ReportConstants.Status)
                    {
                        var statusValue = row[cell.Column.UniqueName];
                        // The value must be a boxed char. A string such as "A" is not matched here
                        // and falls through.
                        if (statusValue is char)
                        {
                            var status = (char) statusValue;

                            switch (status)
                            {
                                case 'A':
                                    return AcceptStyle;
                                case 'I':
                                    return InProcessStyle;
                                case 'X':
                                    return RejectStyle;
                            }
                        }
                    }

                    // For a column named "Line1", the key is the CharStatus constant, then "_",
                    // then "Line1". The status column also reaches this lookup when its own value
                    // gave no match.
                    var charStatus = row[ReportConstants.CharStatus + "_" + cell.Column.UniqueName];
                    if (charStatus is char)
                    {
                        var status = (char) charStatus;
                        switch (status)
                        {
                            case 'A':
                                return AcceptStyle;
                            case 'I':
                                return InProcessStyle;
                            case 'X':
                                return RejectStyle;
                        }
                    }
                }
            }

            // Reached for non-grid containers, non-DynamicRow items and unmatched codes. It is
            // null if DefaultStyle was never set.
            return DefaultStyle;
        }

        public Style AcceptStyle { get; set; }

        public Style RejectStyle { get; set; }

        public Style InProcessStyle { get; set; }

        public Style DefaultStyle { get; set; }
    }
}
