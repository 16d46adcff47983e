/*
 * Edits one single-rundown limit value and saves it as database rows. The constructor copies a
 * SingleRundownLimitValueEntity into reactive properties. The property grid edits them, and
 * InitializeModel writes them back into a new entity. Saving inserts four rows in a fixed order: a
 * parent numeric characteristic named by StdCharName, a rundown-limit row linking the area to the
 * parent's id, and torque and angle child characteristics that reference the parent. The child
 * rows depend on the id returned by the parent insert, so that insert must finish first.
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
    public class SingleRundownLimitValueViewModel : BaseViewModel<SingleRundownLimitValueEntity>
    {
        /// <summary>
        /// Shared by the parent, torque and angle inserts in Saving. The constructor throws
        /// ArgumentNullException if it is null.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        /// <summary>
        /// Used once in Saving, for the row that ties the area to the parent characteristic.
        /// </summary>
        private readonly ISimpleSaveDataAccess<RundownLimitMinimal> _rundownLimitDataAccess;

        /// <summary>
        /// Both data-access arguments are null-checked. entity is read field by field with no check
        /// here, so callers must pass a non-null entity.
        /// </summary>
        public SingleRundownLimitValueViewModel(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess,
            ISimpleSaveDataAccess<RundownLimitMinimal> rundownLimitDataAccess,
            SingleRundownLimitValueEntity entity,
            bool generateNewIdentifier)
            : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            _numericStdCharDataAccess = numericStdCharDataAccess ?? throw new ArgumentNullException(nameof(numericStdCharDataAccess));
            _rundownLimitDataAccess = rundownLimitDataAccess ?? throw new ArgumentNullException(nameof(rundownLimitDataAccess));

            // Each assignment goes through a property setter, so change notifications fire while
            // the object is being built. Every field copied here is copied back in
            // InitializeModel.
            StdCharName = entity.StdCharName;
            GlobalScopeTag = entity.GlobalScopeTag;
            BaseTag = entity.BaseTag;
            ProgramNumberTag = entity.ProgramNumberTag;
            ProgramNumberTagType = entity.ProgramNumberTagType;
            MaxCyclesTag = entity.MaxCyclesTag;
            MaxCyclesTagType = entity.MaxCyclesTagType;
            TrqHighLimitTag = entity.TrqHighLimitTag;
            TrqHighLimitTagType = entity.TrqHighLimitTagType;
            TrqLowLimitTag = entity.TrqLowLimitTag;
            TrqLowLimitTagType = entity.TrqLowLimitTagType;
            AngHighLimitTag = entity.AngHighLimitTag;
            AngHighLimitTagType = entity.AngHighLimitTagType;
            AngLowLimitTag = entity.AngLowLimitTag;
            AngLowLimitTagType = entity.AngLowLimitTagType;
        }

        #region Inputs

        private string _stdCharName;
        
        /// <summary>
        /// Tells the property grid to edit the characteristic name with NumericStdCharEditor, bound
        /// through that editor's SelectedItem property.
        /// </summary>
        [Editor(typeof(NumericStdCharEditor), nameof(NumericStdCharEditor.SelectedItem))]
        [Display(Name = "Characteristic Name", GroupName = "Input")]
        public string StdCharName
        {
            get => _stdCharName;
            // RaiseAndSetIfChanged raises PropertyChanged only when the new value differs from the
            // stored one.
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
        
        #region Torque High Limit

        /// <summary>
        /// The torque and angle limits follow the same pattern as program number and max cycles: a
        /// tag name string paired with a TagType from the Logix library.
        /// </summary>
        private string _trqHighLimitTag;
        [Display(Name = "Torque High Limit Tag", GroupName = "Output")]
        public string TrqHighLimitTag
        {
            get => _trqHighLimitTag;
            set => this.RaiseAndSetIfChanged(ref _trqHighLimitTag, value);
        }

        private TagType _trqHighLimitTagType;
        [Display(Name = "Torque High Limit Tag Type", GroupName = "Output")]
        public TagType TrqHighLimitTagType
        {
            get => _trqHighLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _trqHighLimitTagType, value);
        }

        #endregion
        
        #region Torque Low Limit

        private string _trqLowLimitTag;
        [Display(Name = "Torque Low Limit Tag", GroupName = "Output")]
        public string TrqLowLimitTag
        {
            get => _trqLowLimitTag;
            set => this.RaiseAndSetIfChanged(ref _trqLowLimitTag, value);
        }

        private TagType _trqLowLimitTagType;
        [Display(Name = "Torque Low Limit Tag Type", GroupName = "Output")]
        public TagType TrqLowLimitTagType
        {
            get => _trqLowLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _trqLowLimitTagType, value);
        }

        #endregion
        
        #region Angle High Limit

        private string _angHighLimitTag;
        [Display(Name = "Angle High Limit Tag", GroupName = "Output")]
        public string AngHighLimitTag
        {
            get => _angHighLimitTag;
            set => this.RaiseAndSetIfChanged(ref _angHighLimitTag, value);
        }

        private TagType _angHighLimitTagType;
        [Display(Name = "Angle High Limit Tag Type", GroupName = "Output")]
        public TagType AngHighLimitTagType
        {
            get => _angHighLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _angHighLimitTagType, value);
        }

        #endregion
        
        #region Angle Low Limit

        private string _angLowLimitTag;
        [Display(Name = "Angle Low Limit Tag", GroupName = "Output")]
        public string AngLowLimitTag
        {
            get => _angLowLimitTag;
            set => this.RaiseAndSetIfChanged(ref _angLowLimitTag, value);
        }

        private TagType _angLowLimitTagType;
        [Display(Name = "Angle Low Limit Tag Type", GroupName = "Output")]
        public TagType AngLowLimitTagType
        {
            get => _angLowLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _angLowLimitTagType, value);
        }

        #endregion

        #endregion

        /// <summary>
        /// areaId must be supplied. A null areaId throws ArgumentNullException before any insert
        /// runs. The inserts are awaited one after another, and an exception from any of them
        /// leaves Saving with the earlier rows already inserted.
        /// </summary>
        protected override async Task Saving(short? areaId = null)
        {
            if (!areaId.HasValue)
            {
                throw new ArgumentNullException(nameof(areaId));
            }

            // The parent row takes StdCharName unchanged. For example, "R1" gives children
            // "R1_TORQUE" and "R1_ANGLE".
            var parentStdChar = NumericStdChar.Default(StdCharName);
            // The callback writes the generated short id into parentStdChar.StdCharId. The
            // rundown-limit row and both children read that field afterwards.
            await _numericStdCharDataAccess.InsertAsync<short>(parentStdChar, s => parentStdChar.StdCharId = s, false);
            
            // This line must run after the awaited parent insert. Before that, StdCharId has not
            // yet been set by the callback.
            var rundownLimitMinimal = RundownLimitMinimal.Default(areaId.Value, parentStdChar.StdCharId);
            // The empty callback ignores the insert's result, since no later step reads this row's
            // key.
            await _rundownLimitDataAccess.InsertAsync<object>(rundownLimitMinimal, d => {}, false);

            // The torque child is marked three ways: the "_TORQUE" suffix, the parent's id in
            // ParentStdCharId, and IsTrqStdChar. It also has RundownNumber set to 1.
            var trqStdChar = NumericStdChar.Default(StdCharName + "_TORQUE");
            trqStdChar.ParentStdCharId = parentStdChar.StdCharId;
            trqStdChar.IsTrqStdChar = true;
            trqStdChar.RundownNumber = 1;
            
            await _numericStdCharDataAccess.InsertAsync<object>(trqStdChar, d => {}, false);
            
            // The angle child mirrors the torque child with the "_ANGLE" suffix and IsAngStdChar.
            // It also gets RundownNumber 1, the same value as the torque child.
            var angStdChar = NumericStdChar.Default(StdCharName + "_ANGLE");
            angStdChar.ParentStdCharId = parentStdChar.StdCharId;
            angStdChar.IsAngStdChar = true;
            angStdChar.RundownNumber = 1;
            
            await _numericStdCharDataAccess.InsertAsync<object>(angStdChar, d => {}, false);
        }

        /// <summary>
        /// Rebuilds the entity from the current property values as the reverse of the constructor's
        /// copy. A property added to this class must be added to both places to survive the round
        /// trip.
        /// </summary>
        protected override SingleRundownLimitValueEntity InitializeModel() => new SingleRundownLimitValueEntity
        {
            StdCharName = StdCharName,
            GlobalScopeTag = GlobalScopeTag,
            BaseTag = BaseTag,
            ProgramNumberTag = ProgramNumberTag,
            ProgramNumberTagType = ProgramNumberTagType,
            MaxCyclesTag = MaxCyclesTag,
            MaxCyclesTagType = MaxCyclesTagType,
            TrqHighLimitTag = TrqHighLimitTag,
            TrqHighLimitTagType = TrqHighLimitTagType,
            TrqLowLimitTag = TrqLowLimitTag,
            TrqLowLimitTagType = TrqLowLimitTagType,
            AngHighLimitTag = AngHighLimitTag,
            AngHighLimitTagType = AngHighLimitTagType,
            AngLowLimitTag = AngLowLimitTag,
            AngLowLimitTagType = AngLowLimitTagType
        };
    }
}
