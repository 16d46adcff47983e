// Stand-in for Telerik UI for WPF: the spreadsheet control (shows the active worksheet's cells, sheet tabs,
// current-cell selection; refuses edits on protected sheets).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Telerik.Windows.Controls.Spreadsheet;
using Telerik.Windows.Controls.Spreadsheet.Controls;
using Telerik.Windows.Controls.Spreadsheet.Worksheets;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.Documents.Spreadsheet.PropertySystem;

namespace Telerik.Windows.Controls.Spreadsheet
{
    /// <summary>A message the spreadsheet is about to show; IsHandled keeps it from showing.</summary>
    public partial class MessageShowingEventArgs : EventArgs
    {
        public MessageShowingEventArgs(string content)
        {
            this.Content = content;
        }

        public string Content { get; }

        public bool IsHandled { get; set; }
    }
}

namespace Telerik.Windows.Controls.Spreadsheet.Controls
{
    /// <summary>The sheet tabs of a spreadsheet.</summary>
    public static partial class RadSpreadsheetSheetSelector
    {
        public static readonly DependencyProperty IsAddButtonVisibleProperty = DependencyProperty.RegisterAttached(
            "IsAddButtonVisible", typeof(bool), typeof(RadSpreadsheetSheetSelector), new PropertyMetadata(true));

        public static void SetIsAddButtonVisible(DependencyObject element, bool value)
        {
            element.SetValue(IsAddButtonVisibleProperty, value);
        }
    }
}

namespace Telerik.Windows.Controls.Spreadsheet.Worksheets
{
    /// <summary>The current cell of a worksheet editor.</summary>
    public partial class Selection
    {
        public event EventHandler SelectionChanged;

        /// <summary>The current cell, 0-based.</summary>
        public CellIndex ActiveCellIndex { get; private set; } = new CellIndex(0, 0);

        /// <summary>Moves the current cell and raises SelectionChanged.</summary>
        public void Select(CellIndex cellIndex)
        {
            if (cellIndex == null || cellIndex.Equals(this.ActiveCellIndex))
            {
                return;
            }

            this.ActiveCellIndex = cellIndex;
            this.SelectionChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Edits one worksheet.</summary>
    public partial class RadWorksheetEditor
    {
        public Selection Selection { get; } = new Selection();
    }
}

namespace Telerik.Windows.Controls
{
    /// <summary>A spreadsheet: shows the active worksheet of its workbook with a tab per sheet.</summary>
    public partial class RadSpreadsheet : Control
    {
        private readonly DataGrid _grid = new DataGrid
        {
            AutoGenerateColumns = false,
            SelectionUnit = DataGridSelectionUnit.Cell,
            SelectionMode = DataGridSelectionMode.Single,
            CanUserAddRows = false,
            CanUserDeleteRows = false,
            HeadersVisibility = DataGridHeadersVisibility.All,
        };

        private readonly TabControl _tabs = new TabControl { TabStripPlacement = Dock.Bottom };
        private Workbook _workbook;
        private Worksheet _activeWorksheet;
        private bool _syncing;

        public RadSpreadsheet()
        {
            DockPanel.SetDock(this._tabs, Dock.Bottom);
            var panel = new DockPanel();
            panel.Children.Add(this._tabs);
            panel.Children.Add(this._grid);
            var host = new FrameworkElementFactory(typeof(ContentPresenter));
            host.SetValue(ContentPresenter.ContentProperty, panel);
            this.Template = new ControlTemplate(typeof(RadSpreadsheet)) { VisualTree = host };

            this._tabs.SelectionChanged += (s, e) =>
            {
                if (!this._syncing && e.OriginalSource == this._tabs && this._tabs.SelectedItem is TabItem tab)
                {
                    this.ActiveWorksheet = tab.Tag as Worksheet;
                }
            };
            this._grid.CurrentCellChanged += this.OnCurrentCellChanged;
            this._grid.BeginningEdit += this.OnBeginningEdit;
            this._grid.CellEditEnding += this.OnCellEditEnding;
        }

        public event EventHandler ActiveSheetEditorChanged;

        public event EventHandler<MessageShowingEventArgs> MessageShowing;

        /// <summary>The shown workbook; setting it activates its first sheet.</summary>
        public Workbook Workbook
        {
            get => this._workbook;
            set
            {
                this._workbook = value;
                this._syncing = true;
                this._tabs.Items.Clear();
                foreach (Worksheet sheet in value?.Worksheets ?? Enumerable.Empty<Worksheet>())
                {
                    this._tabs.Items.Add(new TabItem { Header = sheet.Name, Tag = sheet });
                }

                this._syncing = false;
                this.ActiveWorksheet = value?.Worksheets.FirstOrDefault();
            }
        }

        /// <summary>The shown sheet (null until a workbook is set).</summary>
        public Worksheet ActiveWorksheet
        {
            get => this._activeWorksheet;
            set
            {
                if (this._activeWorksheet == value)
                {
                    return;
                }

                if (this.ActiveWorksheetEditor != null)
                {
                    this.ActiveWorksheetEditor.Selection.SelectionChanged -= this.OnSelectionChanged;
                }

                this._activeWorksheet = value;
                this.ActiveWorksheetEditor = value == null ? null : new RadWorksheetEditor();
                if (this.ActiveWorksheetEditor != null)
                {
                    this.ActiveWorksheetEditor.Selection.SelectionChanged += this.OnSelectionChanged;
                }

                this.ShowSheet();
                this.ActiveSheetEditorChanged?.Invoke(this, EventArgs.Empty);
            }
        }

        /// <summary>The editor of the shown sheet (null until a workbook is set).</summary>
        public RadWorksheetEditor ActiveWorksheetEditor { get; private set; }

        private void ShowSheet()
        {
            this._syncing = true;
            this._tabs.SelectedItem = this._tabs.Items.OfType<TabItem>().FirstOrDefault(t => t.Tag == this._activeWorksheet);
            this._grid.Columns.Clear();
            Worksheet sheet = this._activeWorksheet;
            if (sheet == null)
            {
                this._grid.ItemsSource = null;
                this._syncing = false;
                return;
            }

            CellRange used = sheet.GetUsedCellRange(new[] { CellPropertyDefinitions.ValueProperty });
            int rows = used.ToIndex.RowIndex + 1;
            int columns = used.ToIndex.ColumnIndex + 1;
            for (int c = 0; c < columns; c++)
            {
                this._grid.Columns.Add(new DataGridTextColumn { Header = ColumnName(c), Binding = new Binding("[" + c + "]") });
            }

            var cells = new List<object[]>();
            for (int r = 0; r < rows; r++)
            {
                var row = new object[columns];
                for (int c = 0; c < columns; c++)
                {
                    row[c] = sheet.GetValue(r, c);
                }

                cells.Add(row);
            }

            this._grid.ItemsSource = cells;
            this._syncing = false;
        }

        private static string ColumnName(int index)
        {
            string name = string.Empty;
            for (int i = index + 1; i > 0; i = (i - 1) / 26)
            {
                name = (char)('A' + ((i - 1) % 26)) + name;
            }

            return name;
        }

        private void OnCurrentCellChanged(object sender, EventArgs e)
        {
            DataGridCellInfo cell = this._grid.CurrentCell;
            if (this._syncing || this.ActiveWorksheetEditor == null || cell.Column == null || cell.Item == null)
            {
                return;
            }

            this.ActiveWorksheetEditor.Selection.Select(new CellIndex(this._grid.Items.IndexOf(cell.Item), cell.Column.DisplayIndex));
        }

        private void OnSelectionChanged(object sender, EventArgs e)
        {
            // A selection made in code moves the grid's current cell.
            CellIndex index = ((Selection)sender).ActiveCellIndex;
            if (this._syncing || index.RowIndex >= this._grid.Items.Count || index.ColumnIndex >= this._grid.Columns.Count)
            {
                return;
            }

            this._syncing = true;
            object item = this._grid.Items[index.RowIndex];
            this._grid.CurrentCell = new DataGridCellInfo(item, this._grid.Columns[index.ColumnIndex]);
            this._grid.ScrollIntoView(item);
            this._syncing = false;
        }

        private void OnBeginningEdit(object sender, DataGridBeginningEditEventArgs e)
        {
            if (this._activeWorksheet?.IsProtected != true)
            {
                return;
            }

            e.Cancel = true;
            var args = new MessageShowingEventArgs(LocalizationManager.GetString("Spreadsheet_ProtectedWorksheet_Error"));
            this.MessageShowing?.Invoke(this, args);
            if (!args.IsHandled)
            {
                MessageBox.Show(Window.GetWindow(this), args.Content);
            }
        }

        private void OnCellEditEnding(object sender, DataGridCellEditEndingEventArgs e)
        {
            if (e.EditAction == DataGridEditAction.Commit && e.EditingElement is TextBox text && this._activeWorksheet != null)
            {
                this._activeWorksheet.SetValue(this._grid.Items.IndexOf(e.Row.Item), e.Column.DisplayIndex, text.Text);
            }
        }
    }
}
