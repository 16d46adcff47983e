// Stand-in for Telerik UI for WPF: grid view (over DataGrid) and tree list view (over TreeView).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Dynamic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Threading;
using Telerik.Windows.Controls.GridView;
using ItemPropertyInfo = Telerik.Windows.Data.ItemPropertyInfo;

namespace Telerik.Windows.Controls
{
    /// <summary>
    /// A grid that generates its columns itself: one per browsable property of the items (or per dynamic member
    /// of DynamicObject rows), each announced through AutoGeneratingColumn first.
    /// </summary>
    public partial class RadGridView : DataGrid
    {
        private readonly List<GridViewBoundColumnBase> _columns = new List<GridViewBoundColumnBase>();
        private bool _generated;

        public RadGridView()
        {
            this.ColumnGroups = new ObservableCollection<GridViewColumnGroup>();
            this.ColumnGroups.CollectionChanged += (s, e) => this.UpdateHeaders();
            this.LoadingRow += this.OnLoadingRow;
        }

        /// <summary>Raised for each column before it is added; Cancel leaves it out.</summary>
        public new event EventHandler<GridViewAutoGeneratingColumnEventArgs> AutoGeneratingColumn;

        /// <summary>Raised for each exported element; the handler may change the value and its format.</summary>
        public event EventHandler<GridViewElementExportingToDocumentEventArgs> ElementExportingToDocument;

        public ObservableCollection<GridViewColumnGroup> ColumnGroups { get; }

        protected override void OnItemsSourceChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            base.OnItemsSourceChanged(oldValue, newValue);
            this._generated = false;
            this.GenerateColumns();
        }

        protected override void OnItemsChanged(NotifyCollectionChangedEventArgs e)
        {
            base.OnItemsChanged(e);
            if (!this._generated)
            {
                this.GenerateColumns();
            }
        }

        /// <summary>The grid makes its columns itself (see GenerateColumns); DataGrid's own are left out.</summary>
        protected override void OnAutoGeneratingColumn(DataGridAutoGeneratingColumnEventArgs e)
        {
            e.Cancel = true;
        }

        /// <summary>Raises ElementExportingToDocument.</summary>
        protected virtual void OnElementExportingToDocument(GridViewElementExportingToDocumentEventArgs e)
        {
            this.ElementExportingToDocument?.Invoke(this, e);
        }

        private void GenerateColumns()
        {
            if (!this.AutoGenerateColumns)
            {
                return;
            }

            foreach (GridViewBoundColumnBase old in this._columns)
            {
                this.Columns.Remove(old.DataGridColumn);
            }

            this._columns.Clear();
            object first = this.ItemsSource?.Cast<object>().FirstOrDefault();
            Type itemType = ItemType(this.ItemsSource, first);
            if (first == null && (itemType == null || typeof(DynamicObject).IsAssignableFrom(itemType)))
            {
                // Dynamic rows name their members only once there is a row.
                return;
            }

            this._generated = true;
            foreach ((string name, object header, PropertyDescriptor descriptor, Binding binding) in Members(first, itemType, this.IsReadOnly))
            {
                var column = new GridViewBoundColumnBase { UniqueName = name, Header = header };
                var args = new GridViewAutoGeneratingColumnEventArgs(column, new ItemPropertyInfo(descriptor));
                this.AutoGeneratingColumn?.Invoke(this, args);
                if (args.Cancel)
                {
                    continue;
                }

                column.DataGridColumn = new DataGridTextColumn { Binding = binding, IsReadOnly = descriptor == null ? this.IsReadOnly : descriptor.IsReadOnly };
                column.Owner = this;
                column.Descriptor = descriptor;
                this._columns.Add(column);
                this.Columns.Add(column.DataGridColumn);
            }

            this.UpdateHeaders();
        }

        internal void UpdateHeaders()
        {
            foreach (GridViewBoundColumnBase column in this._columns)
            {
                GridViewColumnGroup group = this.ColumnGroups.FirstOrDefault(g => g.Name == column.ColumnGroupName);
                // A group's header is joined to each column's header with a line break, whereas
                // Telerik draws each column group as its own header cell spanning its columns
                // above the column headers.
                column.DataGridColumn.Header = group == null ? column.Header : $"{group.Header}\n{column.Header}";
            }
        }

        private static Type ItemType(IEnumerable source, object first)
        {
            if (first != null)
            {
                return first.GetType();
            }

            Type enumerable = source?.GetType().GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return enumerable?.GetGenericArguments()[0];
        }

        private static IEnumerable<(string, object, PropertyDescriptor, Binding)> Members(object first, Type itemType, bool readOnly)
        {
            if (first is DynamicObject dynamicRow)
            {
                foreach (string name in dynamicRow.GetDynamicMemberNames())
                {
                    yield return (name, name, null, new Binding { Path = new PropertyPath("[" + EscapeIndex(name) + "]"), Mode = readOnly ? BindingMode.OneWay : BindingMode.TwoWay });
                }

                yield break;
            }

            PropertyDescriptorCollection properties = first != null
                ? TypeDescriptor.GetProperties(first, new Attribute[] { BrowsableAttribute.Yes })
                : TypeDescriptor.GetProperties(itemType, new Attribute[] { BrowsableAttribute.Yes });
            foreach (PropertyDescriptor property in properties)
            {
                var display = property.Attributes.OfType<DisplayAttribute>().FirstOrDefault();
                var binding = new Binding(property.Name) { Mode = property.IsReadOnly ? BindingMode.OneWay : BindingMode.TwoWay };
                yield return (property.Name, display?.GetName() ?? property.DisplayName, property, binding);
            }
        }

        private static string EscapeIndex(string name)
        {
            var builder = new StringBuilder();
            foreach (char c in name)
            {
                if ("^,[]()".IndexOf(c) >= 0)
                {
                    builder.Append('^');
                }

                builder.Append(c);
            }

            return builder.ToString();
        }

        private void OnLoadingRow(object sender, DataGridRowEventArgs e)
        {
            DataGridRow row = e.Row;
            this.Dispatcher.BeginInvoke(DispatcherPriority.Loaded, new Action(() => this.ApplyCellStyles(row)));
        }

        private void ApplyCellStyles(DataGridRow row)
        {
            foreach (GridViewBoundColumnBase column in this._columns.Where(c => c.CellStyleSelector != null))
            {
                if (column.DataGridColumn.GetCellContent(row)?.Parent is DataGridCell cell)
                {
                    // The selector gets a new GridViewCell holding only the column and content,
                    // not the cell on screen, whereas Telerik passes the real cell container; the
                    // style is also applied only after the row has loaded.
                    Style style = column.CellStyleSelector.SelectStyle(row.Item, new GridViewCell { Column = column, Content = cell.Content });
                    ApplyStyle(cell, style);
                }
            }
        }

        private static void ApplyStyle(DataGridCell cell, Style style)
        {
            if (style == null)
            {
                cell.ClearValue(StyleProperty);
                return;
            }

            if (style.TargetType.IsInstanceOfType(cell))
            {
                cell.Style = style;
                return;
            }

            // A style made for the grid's own cell type: take over the setters that a DataGridCell has.
            for (Style current = style; current != null; current = current.BasedOn)
            {
                foreach (Setter setter in current.Setters.OfType<Setter>())
                {
                    if (setter.Property.OwnerType.IsInstanceOfType(cell) || typeof(Control).IsAssignableFrom(setter.Property.OwnerType) && setter.Property.OwnerType.IsAssignableFrom(typeof(DataGridCell)))
                    {
                        cell.SetValue(setter.Property, setter.Value);
                    }
                }
            }
        }
    }

    /// <summary>Arguments of RadGridView.AutoGeneratingColumn.</summary>
    public partial class GridViewAutoGeneratingColumnEventArgs : EventArgs
    {
        public GridViewAutoGeneratingColumnEventArgs(GridViewColumn column, ItemPropertyInfo itemPropertyInfo)
        {
            this.Column = column;
            this.ItemPropertyInfo = itemPropertyInfo;
        }

        public GridViewColumn Column { get; }

        public bool Cancel { get; set; }

        public ItemPropertyInfo ItemPropertyInfo { get; }
    }

    /// <summary>A grid column.</summary>
    public partial class GridViewColumn : DependencyObject
    {
        public string UniqueName { get; set; }
    }

    /// <summary>A column bound to a property of the items.</summary>
    public partial class GridViewBoundColumnBase : GridViewColumn
    {
        private object _header;
        private string _columnGroupName;

        public object Header
        {
            get => this._header;
            set
            {
                this._header = value;
                this.Owner?.UpdateHeaders();
            }
        }

        public StyleSelector CellStyleSelector { get; set; }

        public string ColumnGroupName
        {
            get => this._columnGroupName;
            set
            {
                this._columnGroupName = value;
                this.Owner?.UpdateHeaders();
            }
        }

        internal DataGridColumn DataGridColumn { get; set; }

        internal RadGridView Owner { get; set; }
    }

    /// <summary>A header over several columns.</summary>
    public partial class GridViewColumnGroup : DependencyObject
    {
        public string Name { get; set; }

        public object Header { get; set; }
    }

    /// <summary>Options of RadGridView.ExportToXlsx.</summary>
    public partial class GridViewDocumentExportOptions
    {
        /// <summary>
        /// ExportToXlsx never reads this, whereas in Telerik it makes the export carry the grid's
        /// default styles.
        /// </summary>
        public bool ExportDefaultStyles { get; set; }

        public bool ShowColumnHeaders { get; set; } = true;
    }

    /// <summary>The kind of element being exported.</summary>
    public enum ExportElement
    {
        /// <summary>
        /// Only data cells are raised here, whereas Telerik's ExportElement also names header,
        /// footer and other elements, and the event is raised for them too.
        /// </summary>
        DataCell,
    }

    /// <summary>Arguments of RadGridView.ElementExportingToDocument.</summary>
    public partial class GridViewElementExportingToDocumentEventArgs : EventArgs
    {
        public ExportElement Element { get; set; }

        public object Value { get; set; }

        public object VisualParameters { get; set; }
    }

    /// <summary>Arguments of RadGridView.ElementExportingToDocument for a data cell.</summary>
    public partial class GridViewCellExportingEventArgs : GridViewElementExportingToDocumentEventArgs
    {
    }

    /// <summary>A tree of items shown as rows (the hierarchy comes from the item template).</summary>
    public partial class RadTreeListView : TreeView
    {
        /// <summary>
        /// A TreeView here, so it has no columns, whereas Telerik's RadTreeListView is a grid with
        /// columns whose child rows come from its TreeListViewTableDefinition.
        /// </summary>
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListView.TreeListViewRow();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListView.TreeListViewRow;
        }
    }
}

namespace Telerik.Windows.Controls.GridView
{
    /// <summary>The container handed to a column's cell style selector.</summary>
    public partial class GridViewCell : ContentControl
    {
        public GridViewColumn Column { get; set; }
    }
}

namespace Telerik.Windows.Controls.TreeListView
{
    /// <summary>A row of RadTreeListView.</summary>
    public partial class TreeListViewRow : TreeViewItem
    {
        protected override DependencyObject GetContainerForItemOverride()
        {
            return new TreeListViewRow();
        }

        protected override bool IsItemItsOwnContainerOverride(object item)
        {
            return item is TreeListViewRow;
        }
    }
}
