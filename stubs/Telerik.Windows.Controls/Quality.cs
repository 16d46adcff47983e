// Stand-in for Telerik UI for WPF: grid columns declared in XAML, with a per-row cell style selector and a
// per-row read-only binding (used by the quality and teardown views).
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Telerik.Windows.Controls
{
    /// <summary>A text column of a grid.</summary>
    public partial class GridViewDataColumn : DataGridTextColumn
    {
        /// <summary>Picks the style of each cell from its row.</summary>
        public StyleSelector CellStyleSelector { get; set; }

        /// <summary>Read from each row: a cell whose value is true is not edited.</summary>
        public BindingBase IsReadOnlyBinding { get; set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            GridViewColumnRows.ApplyStyle(this.CellStyleSelector, cell, dataItem);
            return base.GenerateElement(cell, dataItem);
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            return GridViewColumnRows.IsReadOnly(this.IsReadOnlyBinding, dataItem)
                ? base.GenerateElement(cell, dataItem)
                : base.GenerateEditingElement(cell, dataItem);
        }
    }

    /// <summary>A column edited by picking from ItemsSource.</summary>
    public partial class GridViewComboBoxColumn : DataGridComboBoxColumn
    {
        /// <summary>Picks the style of each cell from its row.</summary>
        public StyleSelector CellStyleSelector { get; set; }

        /// <summary>Read from each row: a cell whose value is true is not edited.</summary>
        public BindingBase IsReadOnlyBinding { get; set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            GridViewColumnRows.ApplyStyle(this.CellStyleSelector, cell, dataItem);
            return base.GenerateElement(cell, dataItem);
        }

        protected override FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            return GridViewColumnRows.IsReadOnly(this.IsReadOnlyBinding, dataItem)
                ? base.GenerateElement(cell, dataItem)
                : base.GenerateEditingElement(cell, dataItem);
        }
    }

    /// <summary>What the declared columns read from a row.</summary>
    internal static class GridViewColumnRows
    {
        internal static void ApplyStyle(StyleSelector selector, DataGridCell cell, object dataItem)
        {
            Style style = selector?.SelectStyle(dataItem, cell);
            if (style == null)
            {
                cell.ClearValue(FrameworkElement.StyleProperty);
            }
            else
            {
                cell.Style = style;
            }
        }

        internal static bool IsReadOnly(BindingBase binding, object dataItem)
        {
            if (binding == null)
            {
                return false;
            }

            var probe = new FrameworkElement { DataContext = dataItem };
            probe.SetBinding(FrameworkElement.TagProperty, binding);
            return probe.Tag is bool isReadOnly && isReadOnly;
        }
    }
}
