/*
 * Edits the settings of a RundownLimitValueEntity and, on save, creates the characteristic
 * hierarchy those settings describe. The constructor copies the entity into notifying properties
 * that the grid edits, and InitializeModel copies them back into a new entity. Saving writes a
 * parent numeric characteristic, a rundown-limit row tied to it and the area, torque and angle
 * characteristics under the parent, and then one torque and one angle child per rundown up to
 * MaxNumberOfRundowns. The inserts run strictly one after another because each later row needs the
 * identifier handed back by an earlier one.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class RundownLimitValueViewModel : BaseViewModel<RundownLimitValueEntity>
    {
        /// <summary>
        /// Used for every characteristic Saving writes: the parent, the torque and angle groups and
        /// all per-rundown children.
        /// </summary>
        private readonly ISimpleSaveDataAccess<Database.Interfaces.Model.Core.NumericStdChar> _numericStdCharDataAccess;
        /// <summary>
        /// Used once per save, for the row linking the parent characteristic to the area and the
        /// rundown count.
        /// </summary>
        private readonly ISimpleSaveDataAccess<Database.Interfaces.Model.Process.RundownLimitMinimal> _rundownLimitDataAccess;
        private string _stdCharName;
        private string _baseTag;
        private bool _globalScopeTag;
        /// <summary>
        /// Held as a byte, so at most 255 rundowns; Saving creates two child rows per rundown, up
        /// to 510.
        /// </summary>
        private byte _maxNumberOfRundowns;
        private string _programNumberTag;
        /// <summary>
        /// Each tag has its own Logix TagType, so every tag name and its type are stored and edited
        /// as a pair.
        /// </summary>
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _programNumberTagType;
        private string _maxCyclesTag;
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _maxCyclesTagType;
        private string _trqHighLimitTag;
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _trqHighLimitTagType;
        private string _trqLowLimitTag;
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _trqLowLimitTagType;
        private string _angHighLimitTag;
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _angHighLimitTagType;
        private string _angLowLimitTag;
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _angLowLimitTagType;

        public RundownLimitValueViewModel
            (ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<Database.Interfaces.Model.Core.NumericStdChar> numericStdCharDataAccess,
            ISimpleSaveDataAccess<Database.Interfaces.Model.Process.RundownLimitMinimal> rundownLimitDataAccess,
            RundownLimitValueEntity entity,
            bool generateNewIdentifier) : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            // Both data-access objects are required because Saving always uses both; a null fails
            // here instead of partway through a save.
            _numericStdCharDataAccess = numericStdCharDataAccess ?? throw new ArgumentNullException(nameof(numericStdCharDataAccess));
            _rundownLimitDataAccess = rundownLimitDataAccess ?? throw new ArgumentNullException(nameof(rundownLimitDataAccess));
            StdCharName = entity.StdCharName;
            BaseTag = entity.BaseTag;
            GlobalScopeTag = entity.GlobalScopeTag;
            MaxNumberOfRundowns = entity.MaxNumberOfRundowns;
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

        /// <summary>
        /// NumericStdCharEditor supplies the value through its SelectedItem; the name chosen here
        /// also prefixes every characteristic Saving creates.
        /// </summary>
        [Display(Name = "Characteristic Name", GroupName = "Input")]
        [Editor(typeof(Module.Polling.ControlLogix.UserControl.NumericStdCharEditor), "SelectedItem")]
        public string StdCharName
        {
            get => _stdCharName;
            set => this.RaiseAndSetIfChanged(ref _stdCharName, value);
        }

        [Display(Name = "Base Tag", GroupName = "Output")]
        public string BaseTag
        {
            get => _baseTag;
            set => this.RaiseAndSetIfChanged(ref _baseTag, value);
        }

        [Display(Name = "Global Scope Tag", GroupName = "Output")]
        public bool GlobalScopeTag
        {
            get => _globalScopeTag;
            set => this.RaiseAndSetIfChanged(ref _globalScopeTag, value);
        }

        [Display(Name = "Max Number of Rundowns", GroupName = "Input")]
        public byte MaxNumberOfRundowns
        {
            get => _maxNumberOfRundowns;
            set => this.RaiseAndSetIfChanged(ref _maxNumberOfRundowns, value);
        }

        [Display(Name = "Program Number Tag", GroupName = "Output")]
        public string ProgramNumberTag
        {
            get => _programNumberTag;
            set => this.RaiseAndSetIfChanged(ref _programNumberTag, value);
        }

        [Display(Name = "Program Number Tag Type", GroupName = "Output")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType ProgramNumberTagType
        {
            get => _programNumberTagType;
            set => this.RaiseAndSetIfChanged(ref _programNumberTagType, value);
        }

        [Display(Name = "Max Cycles Tag", GroupName = "Output")]
        public string MaxCyclesTag
        {
            get => _maxCyclesTag;
            set => this.RaiseAndSetIfChanged(ref _maxCyclesTag, value);
        }

        [Display(Name = "Max Cycles Tag Type", GroupName = "Output")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType MaxCyclesTagType
        {
            get => _maxCyclesTagType;
            set => this.RaiseAndSetIfChanged(ref _maxCyclesTagType, value);
        }

        [Display(Name = "Torque High Limit Tag", GroupName = "Output")]
        public string TrqHighLimitTag
        {
            get => _trqHighLimitTag;
            set => this.RaiseAndSetIfChanged(ref _trqHighLimitTag, value);
        }

        [Display(Name = "Torque High Limit Tag Type", GroupName = "Output")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType TrqHighLimitTagType
        {
            get => _trqHighLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _trqHighLimitTagType, value);
        }

        [Display(Name = "Torque Low Limit Tag", GroupName = "Output")]
        public string TrqLowLimitTag
        {
            get => _trqLowLimitTag;
            set => this.RaiseAndSetIfChanged(ref _trqLowLimitTag, value);
        }

        [Display(Name = "Torque Low Limit Tag Type", GroupName = "Output")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType TrqLowLimitTagType
        {
            get => _trqLowLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _trqLowLimitTagType, value);
        }

        [Display(Name = "Angle High Limit Tag", GroupName = "Output")]
        public string AngHighLimitTag
        {
            get => _angHighLimitTag;
            set => this.RaiseAndSetIfChanged(ref _angHighLimitTag, value);
        }

        [Display(Name = "Angle High Limit Tag Type", GroupName = "Output")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType AngHighLimitTagType
        {
            get => _angHighLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _angHighLimitTagType, value);
        }

        [Display(Name = "Angle Low Limit Tag", GroupName = "Output")]
        public string AngLowLimitTag
        {
            get => _angLowLimitTag;
            set => this.RaiseAndSetIfChanged(ref _angLowLimitTag, value);
        }

        [Display(Name = "Angle Low Limit Tag Type", GroupName = "Output")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType AngLowLimitTagType
        {
            get => _angLowLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _angLowLimitTagType, value);
        }

        protected override async Task Saving(short? areaId = null)
        {
            // An area is needed to build the rundown-limit row, so a missing areaId throws before
            // any insert is made.
            if (!areaId.HasValue) throw new ArgumentNullException(nameof(areaId));

            // The parent is inserted first, and the callback writes the short identifier it is
            // handed into stdChar.StdCharId; the code relies on that value being set once the
            // await returns, since the next three inserts read it.
            var stdChar = Database.Interfaces.Model.Core.NumericStdChar.Default(StdCharName);
            await _numericStdCharDataAccess.InsertAsync<short>(
                stdChar,
                s => stdChar.StdCharId = s, false);

            // Links the area to the parent characteristic and records the rundown count; the
            // callback ignores what the insert hands back because nothing later refers to this
            // row.
            var ComboRundownMinimal = Database.Interfaces.Model.Process.RundownLimitMinimal.Default(areaId.Value, stdChar.StdCharId);
            ComboRundownMinimal.NumberOfRundowns = MaxNumberOfRundowns;
            await _rundownLimitDataAccess.InsertAsync<object>(ComboRundownMinimal, d => { }, false);

            // The torque and angle group characteristics sit under the parent and carry
            // RundownNumber -1, while the per-rundown children are numbered from 1.
            var trqNumericStdChar = Database.Interfaces.Model.Core.NumericStdChar.Default(StdCharName + "_TORQUE");
            trqNumericStdChar.ParentStdCharId = stdChar.StdCharId;
            trqNumericStdChar.IsTrqStdChar = true;
            trqNumericStdChar.RundownNumber = -1;
            // Awaited with its identifier captured, because every torque child below points at it
            // through ParentStdCharId; the angle group is handled the same way.
            await _numericStdCharDataAccess.InsertAsync<short>(
                trqNumericStdChar,
                s => trqNumericStdChar.StdCharId = s, false);

            var angNumericStdChar = Database.Interfaces.Model.Core.NumericStdChar.Default(StdCharName + "_ANGLE");
            angNumericStdChar.ParentStdCharId = stdChar.StdCharId;
            angNumericStdChar.IsAngStdChar = true;
            angNumericStdChar.RundownNumber = -1;
            await _numericStdCharDataAccess.InsertAsync<short>(
                angNumericStdChar,
                s => angNumericStdChar.StdCharId = s, false);

            // Runs from 1 through MaxNumberOfRundowns inclusive, so 0 creates no children.
            // Example: name J with 3 rundowns gives J_TORQUE_01 and J_ANGLE_01 through J_TORQUE_03
            // and J_ANGLE_03, six rows beyond the four written above.
            for (int i = 1; i <= this.MaxNumberOfRundowns; i++)
            {
                // PadLeft(2, '0') turns 1 into 01 and leaves 10 as 10; a three-digit number such
                // as 100 is kept whole, not cut to two characters.
                var rundownNumber = i.ToString().PadLeft(2, '0');
                var trqChild = Database.Interfaces.Model.Core.NumericStdChar.Default(StdCharName + "_TORQUE_" + rundownNumber);
                trqChild.ParentStdCharId = trqNumericStdChar.StdCharId;
                trqChild.IsTrqStdChar = true;
                // i never exceeds 255, the byte maximum, so the cast to short cannot overflow.
                trqChild.RundownNumber = (short)i;
                // Child identifiers are not captured, since no later row refers to a child.
                await _numericStdCharDataAccess.InsertAsync<object>(trqChild, d => { }, false);

                var angChild = Database.Interfaces.Model.Core.NumericStdChar.Default(StdCharName + "_ANGLE_" + rundownNumber);
                angChild.ParentStdCharId = angNumericStdChar.StdCharId;
                angChild.IsAngStdChar = true;
                angChild.RundownNumber = (short)i;
                await _numericStdCharDataAccess.InsertAsync<object>(angChild, d => { }, false);
            }
        }

        /// <summary>
        /// Copies all sixteen properties back; a tag added to the view model must be added here and
        /// in the constructor or it is lost.
        /// </summary>
        protected override RundownLimitValueEntity InitializeModel() => new RundownLimitValueEntity
        {
            StdCharName = this.StdCharName,
            BaseTag = this.BaseTag,
            GlobalScopeTag = this.GlobalScopeTag,
            MaxNumberOfRundowns = this.MaxNumberOfRundowns,
            ProgramNumberTag = this.ProgramNumberTag,
            ProgramNumberTagType = this.ProgramNumberTagType,
            MaxCyclesTag = this.MaxCyclesTag,
            MaxCyclesTagType = this.MaxCyclesTagType,
            TrqHighLimitTag = this.TrqHighLimitTag,
            TrqHighLimitTagType = this.TrqHighLimitTagType,
            TrqLowLimitTag = this.TrqLowLimitTag,
            TrqLowLimitTagType = this.TrqLowLimitTagType,
            AngHighLimitTag = this.AngHighLimitTag,
            AngHighLimitTagType = this.AngHighLimitTagType,
            AngLowLimitTag = this.AngLowLimitTag,
            AngLowLimitTagType = this.AngLowLimitTagType
        };
    }
}
