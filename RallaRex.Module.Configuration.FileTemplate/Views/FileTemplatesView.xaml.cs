/*
 * Hosts a protected spreadsheet into which the user loads a CSV file to pick cells for mappings.
 * The view talks to its view model only through the event aggregator. Each selection change in the
 * active sheet editor is published as WorksheetSelectionEvent, and while loaded the view handles
 * SelectionMappingEvent by jumping to the mapped cell. The editor is replaced when the active
 * sheet changes, so the selection subscription is rebuilt on every ActiveSheetEditorChanged.
 */
using System;
using System.IO;
using System.Reactive;
using System.Reactive.Linq;
using System.Windows;
using System.Windows.Controls;
using RallaRex.FileManager.Interfaces;
using RallaRex.Module.Configuration.FileTemplate.Models;
using RallaRex.Module.Configuration.FileTemplate.Prism.Events;
using Ookii.Dialogs.Wpf;
using Prism.Events;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Spreadsheet;
using Telerik.Windows.Controls.Spreadsheet.Controls;
using Telerik.Windows.Controls.Spreadsheet.Worksheets;
using Telerik.Windows.Documents.Spreadsheet.FormatProviders.TextBased.Csv;
using Telerik.Windows.Documents.Spreadsheet.Model;
using Telerik.Windows.Documents.Spreadsheet.Model.Protection;
using Telerik.Windows.Documents.Spreadsheet.PropertySystem;

namespace RallaRex.Module.Configuration.FileTemplate.Views
{
    /// <summary>
    /// Interaction logic for FileTemplatesView.xaml
    /// </summary>
    public partial class FileTemplatesView : UserControl
    {
        
        private readonly IEventAggregator _eventAggregator;
        public FileTemplatesView(IEventAggregator eventAggregator)
        {
            _eventAggregator = eventAggregator ?? throw new ArgumentNullException(nameof(eventAggregator));
            InitializeComponent();
            // Hides the sheet selector's add button so no worksheets can be added to the imported
            // workbook.
            RadSpreadsheetSheetSelector.SetIsAddButtonVisible(RadSpreadsheet, false);
            RadSpreadsheet.ActiveSheetEditorChanged += ActiveSheetEditorChanged;
            AttachToSelectionChanges();

            // While shown, the view goes to the cell of the mapping selected in the view model.
            Loaded += (s, e) => _selectionMappingToken = _eventAggregator.GetEvent<SelectionMappingEvent>()
                .Subscribe(GoToMapping, ThreadOption.UIThread);
            // Loaded subscribes again after each unload, so the token is replaced rather than
            // reused.
            Unloaded += (s, e) => _selectionMappingToken?.Dispose();
        }

        private SubscriptionToken _selectionMappingToken;

        /// <summary>
        /// Activates the mapped worksheet and selects the mapped cell; a sheet that is not in the
        /// open workbook is ignored.
        /// </summary>
        private void GoToMapping(SelectionMapping mapping)
        {
            // Workbook is null-checked because nothing may be loaded yet.
            var worksheet = RadSpreadsheet.Workbook?.Worksheets[mapping.WorksheetName];
            if (null == worksheet || !mapping.RowIndex.HasValue || !mapping.ColumnIndex.HasValue)
            {
                return;
            }

            RadSpreadsheet.ActiveWorksheet = worksheet;
            RadSpreadsheet.ActiveWorksheetEditor.Selection.Select(new CellIndex(mapping.RowIndex.Value, mapping.ColumnIndex.Value));
        }

        private void RadSpreadsheet_MessageShowing(object sender, MessageShowingEventArgs e)
        {
            // Editing a protected sheet produces a message. Comparing it against the localized
            // protected-worksheet text and marking it handled stops that message, while other
            // messages still show.
            var protectedWorksheetError = LocalizationManager.GetString("Spreadsheet_ProtectedWorksheet_Error");
            if (string.Equals(e.Content, protectedWorksheetError))
            {
                e.IsHandled = true;
            }
        }


        private void ActiveSheetEditorChanged(object sender, EventArgs e)
        {
            AttachToSelectionChanges();
        }

        private RadWorksheetEditor _editor;
        private IDisposable _selectionChanged;

        /// <summary>
        /// Disposing the previous subscription detaches its handler from the old editor before the
        /// new one is tracked. Without this, selections on the old sheet would keep publishing.
        /// </summary>
        private void AttachToSelectionChanges()
        {
            if (null != _editor)
            {
                _selectionChanged?.Dispose();
            }

            _editor = RadSpreadsheet.ActiveWorksheetEditor;
            // Before a workbook is loaded there may be no active sheet or editor, and then nothing
            // is attached until the editor changes.
            if (null != RadSpreadsheet.ActiveWorksheet && null != _editor)
            {
                // FromEventPattern ties the handler to the subscription, and each change is
                // published with the active sheet's name and the editor's selection.
                _selectionChanged = Observable.FromEventPattern(
                        h => _editor.Selection.SelectionChanged += h,
                        h => _editor.Selection.SelectionChanged -= h)
                    .Select(_ => new WorksheetSelection(RadSpreadsheet.ActiveWorksheet.Name, _editor.Selection))
                    .Subscribe(x => { _eventAggregator.GetEvent<WorksheetSelectionEvent>().Publish(x); });
            }
        }

        private void OpenButton_OnClick(object sender, RoutedEventArgs e)
        {
            var dialog = new VistaOpenFileDialog {Filter = "Comma Separated Variable (*.csv)|*.csv"};
            var result = dialog.ShowDialog();

            // ShowDialog returns null or false when the dialog is cancelled.
            if (!result.HasValue || !result.Value)
            {
                return;
            }

            var fileFormatProvider = new CsvFormatProvider();

            // The file is opened read-only and closed after the import.
            using (Stream input = new FileStream(dialog.FileName, FileMode.Open, FileAccess.Read))
            {
                var workbook = fileFormatProvider.Import(input);
                foreach (var worksheet in workbook.Worksheets)
                {
                    // The used range is measured by cell values only. For example, values in
                    // columns 0 to 4 cause those five columns to be auto-fitted.
                    var usedCellRange =
                        worksheet.GetUsedCellRange(new IPropertyDefinition[] {CellPropertyDefinitions.ValueProperty});
                    worksheet.Columns[usedCellRange.FromIndex.ColumnIndex, usedCellRange.ToIndex.ColumnIndex].AutoFitWidth();
                    // Protects every sheet so the imported data cannot be edited. The messages
                    // this causes are suppressed in RadSpreadsheet_MessageShowing.
                    worksheet.Protect("RallaRex!", WorksheetProtectionOptions.Default);
                }

                // Replaces the displayed workbook with the imported one.
                RadSpreadsheet.Workbook = workbook;
            }
        }
    }
}
