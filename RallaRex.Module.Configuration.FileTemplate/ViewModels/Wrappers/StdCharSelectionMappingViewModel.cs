/*
 * Editable, validated wrapper around a StdCharSelectionMapping that links a characteristic name to
 * a worksheet cell. Its properties raise change notifications, which the containing template's
 * tracking list uses to recompute CanSave. GetModel turns the current values back into a new
 * model.
 */
using System.ComponentModel.DataAnnotations;
using RallaRex.FileManager.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;
using RallaRex.View.Interfaces.Models;

namespace RallaRex.Module.Configuration.FileTemplate.ViewModels.Wrappers
{
    public class StdCharSelectionMappingViewModel : ValidatingReactiveObject, IModelWrapper<StdCharSelectionMapping>
    {
        private string _stdCharName;
        private string _worksheetName;
        private int? _rowIndex;
        private int? _columnIndex;

        public StdCharSelectionMappingViewModel(StdCharSelectionMapping obj)
        {
            StdCharName = obj.StdCharName;
            WorksheetName = obj.WorksheetName;
            RowIndex = obj.RowIndex;
            ColumnIndex = obj.ColumnIndex;
            // Validates at construction so HasErrors reflects the loaded values from the start.
            // The obj argument must not be null.
            ValidateProperties();
        }

        [Display(Name = "Characteristic")]
        [Required(AllowEmptyStrings = false)]
        public string StdCharName
        {
            get => _stdCharName;
            set => this.RaiseAndSetIfChanged(ref _stdCharName, value);
        }
        
        [Display(Name = "Worksheet")]
        [Required(AllowEmptyStrings = false)]
        public string WorksheetName
        {
            get => _worksheetName;
            set => this.RaiseAndSetIfChanged(ref _worksheetName, value);
        }

        /// <summary>
        /// Required rejects null for these nullable indices, so a mapping without a location, such
        /// as one left by Clear, is invalid.
        /// </summary>
        [Display(Name = "Row Index")]
        [Required(AllowEmptyStrings = false)]
        public int? RowIndex
        {
            get => _rowIndex;
            set => this.RaiseAndSetIfChanged(ref _rowIndex, value);
        }

        [Display(Name = "Column Index")]
        [Required(AllowEmptyStrings = false)]
        public int? ColumnIndex
        {
            get => _columnIndex;
            set => this.RaiseAndSetIfChanged(ref _columnIndex, value);
        }
        
        public StdCharSelectionMapping GetModel()
        {
            // Returns a new model on each call, so later edits to the wrapper do not change a
            // model already returned.
            return new StdCharSelectionMapping
            {
               StdCharName = this.StdCharName, 
               WorksheetName = this.WorksheetName, 
               RowIndex = this.RowIndex,
               ColumnIndex = this.ColumnIndex    
            };
        }
    }
}
