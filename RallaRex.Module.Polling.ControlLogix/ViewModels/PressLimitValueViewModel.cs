/*
 * Edits one press-limit value and saves it as database rows. The constructor copies each field of
 * a PressLimitValueEntity into a reactive property. The property grid edits those properties in
 * the Input and Output groups named by the Display attributes, and InitializeModel copies them
 * back into a new entity. Saving inserts four rows in a fixed order: a parent numeric
 * characteristic named by StdCharName, a press-limit row tying the area to that parent's id, and
 * then force and distance child characteristics that point back to the parent. The parent insert
 * has to finish first, because every later row needs its id.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.Interfaces.Model.Process;
using RallaRex.Module.Polling.ControlLogix.UserControl;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class PressLimitValueViewModel : BaseViewModel<PressLimitValueEntity>
    {
        /// <summary>
        /// Shared by the parent, force and distance inserts in Saving. The constructor rejects null
        /// with ArgumentNullException.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        /// <summary>
        /// Used once in Saving, for the row that links the area to the parent characteristic.
        /// </summary>
        private readonly ISimpleSaveDataAccess<PressLimitMinimal> _pressLimitDataAccess;

        /// <summary>
        /// The constructor reads every field of entity, so entity must not be null. Both
        /// data-access arguments are checked first and throw ArgumentNullException when null.
        /// </summary>
        public PressLimitValueViewModel(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess,
            ISimpleSaveDataAccess<PressLimitMinimal> pressLimitDataAccess,
            PressLimitValueEntity entity,
            bool generateNewIdentifier)
            : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            _numericStdCharDataAccess = numericStdCharDataAccess ?? throw new ArgumentNullException(nameof(numericStdCharDataAccess));
            _pressLimitDataAccess = pressLimitDataAccess ?? throw new ArgumentNullException(nameof(pressLimitDataAccess));

            // Assigning through the properties rather than the backing fields raises change
            // notifications during construction. Each field copied here has a matching line in
            // InitializeModel, so opening an entity and rebuilding it returns the same values.
            StdCharName = entity.StdCharName;
            GlobalScopeTag = entity.GlobalScopeTag;
            BaseTag = entity.BaseTag;
            ProgramNumberTag = entity.ProgramNumberTag;
            ProgramNumberTagType = entity.ProgramNumberTagType;
            MaxCyclesTag = entity.MaxCyclesTag;
            MaxCyclesTagType = entity.MaxCyclesTagType;
            DistHighLimitTag = entity.DistHighLimitTag;
            DistHighLimitTagType = entity.DistHighLimitTagType;
            DistLowLimitTag = entity.DistLowLimitTag;
            DistLowLimitTagType = entity.DistLowLimitTagType;
            ForceHighLimitTag = entity.ForceHighLimitTag;
            ForceHighLimitTagType = entity.ForceHighLimitTagType;
            ForceLowLimitTag = entity.ForceLowLimitTag;
            ForceLowLimitTagType = entity.ForceLowLimitTagType;
        }

        #region Inputs

        private string _stdCharName;
        
        /// <summary>
        /// Tells the property grid to edit this value with NumericStdCharEditor, bound through that
        /// editor's SelectedItem property.
        /// </summary>
        [Editor(typeof(NumericStdCharEditor), nameof(NumericStdCharEditor.SelectedItem))]
        [Display(Name = "Characteristic Name", GroupName = "Input")]
        public string StdCharName
        {
            get => _stdCharName;
            // RaiseAndSetIfChanged stores the value and raises PropertyChanged only when the new
            // value differs from the old one, so setting an equal value is silent.
            set => this.RaiseAndSetIfChanged(ref _stdCharName, value);
        }

        #endregion
        
        #region Outputs

        private bool _globalScopeTag;

        [Display(Name = "Global Scope Tag", GroupName = "Output")]
        public bool GlobalScopeTag
        {
            get => _globalScopeTag;
            set => this.RaiseAndSetIfChanged(ref _globalScopeTag, value);
        }

        private string _baseTag;
        [Display(Name = "Base Tag", GroupName = "Output")]
        public string BaseTag
        {
            get => _baseTag;
            set => this.RaiseAndSetIfChanged(ref _baseTag, value);
        }

        #region Program Number

        /// <summary>
        /// Each limit below is a pair: a tag name string and a TagType from the Logix library.
        /// InitializeModel carries both halves of every pair.
        /// </summary>
        private string _programNumberTag;
        [Display(Name = "Program Number Tag", GroupName = "Output")]
        public string ProgramNumberTag
        {
            get => _programNumberTag;
            set => this.RaiseAndSetIfChanged(ref _programNumberTag, value);
        }

        private TagType _programNumberTagType;
        [Display(Name = "Program Number Tag Type", GroupName = "Output")]
        public TagType ProgramNumberTagType
        {
            get => _programNumberTagType;
            set => this.RaiseAndSetIfChanged(ref _programNumberTagType, value);
        }

        #endregion
        
        #region Max Cycles

        private string _maxCyclesTag;
        [Display(Name = "Max Cycles Tag", GroupName = "Output")]
        public string MaxCyclesTag
        {
            get => _maxCyclesTag;
            set => this.RaiseAndSetIfChanged(ref _maxCyclesTag, value);
        }

        private TagType _maxCyclesTagType;
        [Display(Name = "Max Cycles Tag Type", GroupName = "Output")]
        public TagType MaxCyclesTagType
        {
            get => _maxCyclesTagType;
            set => this.RaiseAndSetIfChanged(ref _maxCyclesTagType, value);
        }

        #endregion
        
        #region Distance High Limit

        private string _distHighLimitTag;
        [Display(Name = "Distance High Limit Tag", GroupName = "Output")]
        public string DistHighLimitTag
        {
            get => _distHighLimitTag;
            set => this.RaiseAndSetIfChanged(ref _distHighLimitTag, value);
        }

        private TagType _distHighLimitTagType;
        [Display(Name = "Distance High Limit Tag Type", GroupName = "Output")]
        public TagType DistHighLimitTagType
        {
            get => _distHighLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _distHighLimitTagType, value);
        }

        #endregion
        
        #region Distance Low Limit

        private string _distLowLimitTag;
        [Display(Name = "Distance Low Limit Tag", GroupName = "Output")]
        public string DistLowLimitTag
        {
            get => _distLowLimitTag;
            set => this.RaiseAndSetIfChanged(ref _distLowLimitTag, value);
        }

        private TagType _distLowLimitTagType;
        [Display(Name = "Distance Low Limit Tag Type", GroupName = "Output")]
        public TagType DistLowLimitTagType
        {
            get => _distLowLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _distLowLimitTagType, value);
        }

        #endregion
        
        #region Force High Limit

        private string _forceHighLimitTag;
        [Display(Name = "Force High Limit Tag", GroupName = "Output")]
        public string ForceHighLimitTag
        {
            get => _forceHighLimitTag;
            set => this.RaiseAndSetIfChanged(ref _forceHighLimitTag, value);
        }

        private TagType _forceHighLimitTagType;
        [Display(Name = "Force High Limit Tag Type", GroupName = "Output")]
        public TagType ForceHighLimitTagType
        {
            get => _forceHighLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _forceHighLimitTagType, value);
        }

        #endregion
        
        #region Force Low Limit

        private string _forceLowLimitTag;
        [Display(Name = "Force Low Limit Tag", GroupName = "Output")]
        public string ForceLowLimitTag
        {
            get => _forceLowLimitTag;
            set => this.RaiseAndSetIfChanged(ref _forceLowLimitTag, value);
        }

        private TagType _forceLowLimitTagType;
        [Display(Name = "Force Low Limit Tag Type", GroupName = "Output")]
        public TagType ForceLowLimitTagType
        {
            get => _forceLowLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _forceLowLimitTagType, value);
        }

        #endregion

        #endregion

        /// <summary>
        /// An areaId is required despite the optional parameter. A null areaId throws
        /// ArgumentNullException before anything is inserted. Each insert is awaited before the
        /// next one starts. If any insert throws, the exception leaves Saving after the earlier
        /// inserts have already run.
        /// </summary>
        protected override async Task Saving(short? areaId = null)
        {
            if (!areaId.HasValue)
            {
                throw new ArgumentNullException(nameof(areaId));
            }

            // The child rows get fixed suffixes. For example, StdCharName "P1" gives a parent "P1"
            // and children "P1_FORCE" and "P1_DISTANCE".
            var parentStdChar = NumericStdChar.Default(StdCharName);
            // The callback writes the new short id onto parentStdChar.StdCharId, and every later
            // step reads that field.
            await _numericStdCharDataAccess.InsertAsync<short>(parentStdChar, s => parentStdChar.StdCharId = s, false);
            
            // This line reads StdCharId only after the awaited insert above has run its callback.
            // If it moved before that await, the link row would get the id value from before the
            // insert.
            var pressLimitMinimal = PressLimitMinimal.Default(areaId.Value, parentStdChar.StdCharId);
            // The empty callback discards whatever the insert returns, because no later step needs
            // this row's key.
            await _pressLimitDataAccess.InsertAsync<object>(pressLimitMinimal, d => {}, false);

            // The force child is marked by three settings: the "_FORCE" name suffix,
            // ParentStdCharId set to the id the parent insert produced, and the IsForceStdChar
            // flag.
            var forceStdChar = NumericStdChar.Default(StdCharName + "_FORCE");
            forceStdChar.ParentStdCharId = parentStdChar.StdCharId;
            forceStdChar.IsForceStdChar = true;
            
            await _numericStdCharDataAccess.InsertAsync<object>(forceStdChar, d => {}, false);
            
            // The distance child has the same layout as the force child, with the "_DISTANCE"
            // suffix and the IsDistStdChar flag instead.
            var distanceStdChar = NumericStdChar.Default(StdCharName + "_DISTANCE");
            distanceStdChar.ParentStdCharId = parentStdChar.StdCharId;
            distanceStdChar.IsDistStdChar = true;
            
            await _numericStdCharDataAccess.InsertAsync<object>(distanceStdChar, d => {}, false);
        }

        /// <summary>
        /// Builds a new entity from the current property values. It is the mirror of the
        /// constructor's copy, so a new property needs a line in both places.
        /// </summary>
        protected override PressLimitValueEntity InitializeModel() => new PressLimitValueEntity
        {
            StdCharName = StdCharName,
            GlobalScopeTag = GlobalScopeTag,
            BaseTag = BaseTag,
            ProgramNumberTag = ProgramNumberTag,
            ProgramNumberTagType = ProgramNumberTagType,
            MaxCyclesTag = MaxCyclesTag,
            MaxCyclesTagType = MaxCyclesTagType,
            DistHighLimitTag = DistHighLimitTag,
            DistHighLimitTagType = DistHighLimitTagType,
            DistLowLimitTag = DistLowLimitTag,
            DistLowLimitTagType = DistLowLimitTagType,
            ForceHighLimitTag = ForceHighLimitTag,
            ForceHighLimitTagType = ForceHighLimitTagType,
            ForceLowLimitTag = ForceLowLimitTag,
            ForceLowLimitTagType = ForceLowLimitTagType
        };
    }
}
