/*
 * Edits one rundown data value through the property grid with the same round trip as
 * HighLowLimitDataValueViewModel. The constructor copies every field of a RundownDataValueEntity
 * into reactive properties, InitializeModel copies the edited values into a new entity, and Saving
 * inserts a default numeric characteristic named by StdCharName. Beyond the accept, reject and
 * cycle count tags it shares with that class, it adds a rundown number, a program number tag, and
 * two separate limit-and-result sets: one for torque and one for angle. Each tag address is a
 * string with its own TagType, and every property sits in the "Input" group. Saving and
 * InitializeModel override BaseViewModel members, so the base class decides when they run.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.View.Interfaces;
using System;
using System.Threading.Tasks;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    using RallaRex.Polling.Interfaces;
    using ReactiveUI;

    using System.ComponentModel.DataAnnotations;
    using Telerik.Windows.Controls.Data.PropertyGrid;

    using AutomatedSolutions.Win.Comm.AB.Logix;
    using RallaRex.Database.Interfaces;
    using RallaRex.Database.Interfaces.Model.Core;
    using RallaRex.Module.Polling.ControlLogix.UserControl;

    public class RundownDataValueViewModel : BaseViewModel<RundownDataValueEntity>
    {
        /// <summary>
        /// Store for numeric characteristics. It is assigned once in the constructor and read only
        /// by Saving.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        private string _stdCharName;
        /// <summary>
        /// The Editor attribute makes the property grid use a NumericStdCharEditor for this row,
        /// binding the value through the editor's SelectedItem property.
        /// </summary>
        [Display(Name = "Characteristic Name", GroupName = "Input")]
        [Editor(typeof(NumericStdCharEditor), nameof(NumericStdCharEditor.SelectedItem))]
        public string StdCharName
        {
            get => _stdCharName;
            // RaiseAndSetIfChanged assigns the field and raises PropertyChanged only when the new
            // value differs. Every property in this class uses the same pattern.
            set => this.RaiseAndSetIfChanged(ref _stdCharName, value);
        }

        /// <summary>
        /// Held as a byte, so the rundown number ranges from 0 to 255. It is copied unchanged
        /// between the entity and this property in both directions.
        /// </summary>
        private byte _rundownNumber;
        [Display(Name = "Rundown Number", GroupName = "Input")]
        public byte RundownNumber
        {
            get => _rundownNumber;
            set => this.RaiseAndSetIfChanged(ref _rundownNumber, value);
        }

        private bool _globalScopeTag;
        /// <summary>
        /// A plain flag with no paired TagType, carried to and from the entity like the tag
        /// strings.
        /// </summary>
        [Display(Name = "Global Scope Tag", GroupName = "Input")]
        public bool GlobalScopeTag
        {
            get => _globalScopeTag;
            set => this.RaiseAndSetIfChanged(ref _globalScopeTag, value);
        }

        private string _baseTag;
        [Display(Name = "Base Tag", GroupName = "Input")]
        public string BaseTag
        {
            get => _baseTag;
            set => this.RaiseAndSetIfChanged(ref _baseTag, value);
        }

        private string _acceptTag;
        [Display(Name = "Accept Status Tag", GroupName = "Input")]
        public string AcceptTag
        {
            get => _acceptTag;
            set => this.RaiseAndSetIfChanged(ref _acceptTag, value);
        }

        private TagType _acceptTagType;
        [Display(Name = "Accept Status Tag Type", GroupName = "Input")]
        public TagType AcceptTagType
        {
            get => _acceptTagType;
            set => this.RaiseAndSetIfChanged(ref _acceptTagType, value);
        }

        private string _rejectTag;
        [Display(Name = "Reject Status Tag", GroupName = "Input")]
        public string RejectTag
        {
            get => _rejectTag;
            set => this.RaiseAndSetIfChanged(ref _rejectTag, value);
        }

        private TagType _rejectTagType;
        [Display(Name = "Reject Status Tag Type", GroupName = "Input")]
        public TagType RejectTagType
        {
            get => _rejectTagType;
            set => this.RaiseAndSetIfChanged(ref _rejectTagType, value);
        }

        /// <summary>
        /// The program number tag has no counterpart in HighLowLimitDataValueViewModel. Like the
        /// other tags, it is a string address with a separate TagType.
        /// </summary>
        private string _programNumberTag;
        [Display(Name = "Program Number Tag", GroupName = "Input")]
        public string ProgramNumberTag
        {
            get => _programNumberTag;
            set => this.RaiseAndSetIfChanged(ref _programNumberTag, value);
        }

        private TagType _programNumberTagType;
        [Display(Name = "Program Number Tag Type", GroupName = "Input")]
        public TagType ProgramNumberTagType
        {
            get => _programNumberTagType;
            set => this.RaiseAndSetIfChanged(ref _programNumberTagType, value);
        }

        private string _cycleCountTag;
        [Display(Name = "Cycle Count Tag", GroupName = "Input")]
        public string CycleCountTag
        {
            get => _cycleCountTag;
            set => this.RaiseAndSetIfChanged(ref _cycleCountTag, value);
        }

        private TagType _cycleCountTagType;
        [Display(Name = "Cycle Count Tag Type", GroupName = "Input")]
        public TagType CycleCountTagType
        {
            get => _cycleCountTagType;
            set => this.RaiseAndSetIfChanged(ref _cycleCountTagType, value);
        }

        /// <summary>
        /// The torque group mirrors the high limit, low limit and result tags of
        /// HighLowLimitDataValueViewModel. The angle group below repeats the same three pairs, so
        /// one rundown value carries two independent sets of limits and results.
        /// </summary>
        private string _torqueHighLimitTag;
        [Display(Name = "Torque High Limit Tag", GroupName = "Input")]
        public string TorqueHighLimitTag
        {
            get => _torqueHighLimitTag;
            set => this.RaiseAndSetIfChanged(ref _torqueHighLimitTag, value);
        }

        private TagType _torqueHighLimitTagType;
        [Display(Name = "Torque High Limit Tag Type", GroupName = "Input")]
        public TagType TorqueHighLimitTagType
        {
            get => _torqueHighLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _torqueHighLimitTagType, value);
        }

        private string _torqueLowLimitTag;
        [Display(Name = "TorqueLow Limit Tag", GroupName = "Input")]
        public string TorqueLowLimitTag
        {
            get => _torqueLowLimitTag;
            set => this.RaiseAndSetIfChanged(ref _torqueLowLimitTag, value);
        }

        private TagType _torqueLowLimitTagType;
        [Display(Name = "TorqueLow Limit Tag Type", GroupName = "Input")]
        public TagType TorqueLowLimitTagType
        {
            get => _torqueLowLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _torqueLowLimitTagType, value);
        }

        private string _torqueResultTag;
        [Display(Name = "TorqueResult Tag", GroupName = "Input")]
        public string TorqueResultTag
        {
            get => _torqueResultTag;
            set => this.RaiseAndSetIfChanged(ref _torqueResultTag, value);
        }

        private TagType _torqueResultTagType;
        [Display(Name = "TorqueResult Tag Type", GroupName = "Input")]
        public TagType TorqueResultTagType
        {
            get => _torqueResultTagType;
            set => this.RaiseAndSetIfChanged(ref _torqueResultTagType, value);
        }

        private string _angleHighLimitTag;
        [Display(Name = "Angle High Limit Tag", GroupName = "Input")]
        public string AngleHighLimitTag
        {
            get => _angleHighLimitTag;
            set => this.RaiseAndSetIfChanged(ref _angleHighLimitTag, value);
        }

        private TagType _angleHighLimitTagType;
        [Display(Name = "Angle High Limit Tag Type", GroupName = "Input")]
        public TagType AngleHighLimitTagType
        {
            get => _angleHighLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _angleHighLimitTagType, value);
        }

        private string _angleLowLimitTag;
        [Display(Name = "Angle Low Limit Tag", GroupName = "Input")]
        public string AngleLowLimitTag
        {
            get => _angleLowLimitTag;
            set => this.RaiseAndSetIfChanged(ref _angleLowLimitTag, value);
        }

        private TagType _angleLowLimitTagType;
        [Display(Name = "Angle Low Limit Tag Type", GroupName = "Input")]
        public TagType AngleLowLimitTagType
        {
            get => _angleLowLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _angleLowLimitTagType, value);
        }

        private string _angleResultTag;
        [Display(Name = "Angle Result Tag", GroupName = "Input")]
        public string AngleResultTag
        {
            get => _angleResultTag;
            set => this.RaiseAndSetIfChanged(ref _angleResultTag, value);
        }

        private TagType _angleResultTagType;
        [Display(Name = "Angle Result Tag Type", GroupName = "Input")]
        public TagType AngleResultTagType
        {
            get => _angleResultTagType;
            set => this.RaiseAndSetIfChanged(ref _angleResultTagType, value);
        }

        public RundownDataValueViewModel(ICopyPasteService copyPasteService, IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess, RundownDataValueEntity entity,
            bool generateNewIdentifier)
            : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            // The check runs after the base constructor and before any value is copied, so a null
            // store throws ArgumentNullException with nothing assigned.
            _numericStdCharDataAccess = numericStdCharDataAccess ?? throw new ArgumentNullException(nameof(numericStdCharDataAccess));

            // All twenty-four values are assigned through the setters rather than the backing
            // fields, so each assignment that changes a value raises PropertyChanged during
            // construction.
            StdCharName = entity.StdCharName;
            // The rundown number is the only value here that is a number rather than a tag address
            // or flag.
            RundownNumber = entity.RundownNumber;
            GlobalScopeTag = entity.GlobalScopeTag;
            BaseTag = entity.BaseTag;
            AcceptTag = entity.AcceptTag;
            AcceptTagType = entity.AcceptTagType;
            RejectTag = entity.RejectTag;
            RejectTagType = entity.RejectTagType;
            ProgramNumberTag = entity.ProgramNumberTag;
            ProgramNumberTagType = entity.ProgramNumberTagType;
            CycleCountTag = entity.CycleCountTag;
            CycleCountTagType = entity.CycleCountTagType;
            // Each string and its TagType are copied from the matching entity members. The torque
            // and angle members share the same types, so the compiler would not catch a line that
            // mixes the two sets.
            TorqueHighLimitTag = entity.TorqueHighLimitTag;
            TorqueHighLimitTagType = entity.TorqueHighLimitTagType;
            TorqueLowLimitTag = entity.TorqueLowLimitTag;
            TorqueLowLimitTagType = entity.TorqueLowLimitTagType;
            TorqueResultTag = entity.TorqueResultTag;
            TorqueResultTagType = entity.TorqueResultTagType;
            AngleHighLimitTag = entity.AngleHighLimitTag;
            AngleHighLimitTagType = entity.AngleHighLimitTagType;
            AngleLowLimitTag = entity.AngleLowLimitTag;
            AngleLowLimitTagType = entity.AngleLowLimitTagType;
            AngleResultTag = entity.AngleResultTag;
            AngleResultTagType = entity.AngleResultTagType;
        }

        protected override Task Saving(short? areaId = null)
        {
            // The inserted characteristic depends only on StdCharName, and NumericStdChar.Default
            // fills in the rest, so none of the tag settings reach it.
            var stdChar = NumericStdChar.Default(StdCharName);
            // The task is returned unawaited, so the caller observes the insert's completion and
            // any exception it throws. The empty callback ignores whatever InsertAsync passes to
            // it.
            return _numericStdCharDataAccess.InsertAsync<object>(stdChar, o => { }, false);
        }

        protected override RundownDataValueEntity InitializeModel()
        {
            // Builds a new entity on each call from all twenty-four properties instead of changing
            // the one passed to the constructor. A new property must be added both here and in the
            // constructor, or its value is lost on one side of the round trip.
            return new RundownDataValueEntity
            {
                StdCharName = StdCharName,
                RundownNumber = RundownNumber,
                GlobalScopeTag = GlobalScopeTag,
                BaseTag = BaseTag,
                AcceptTag = AcceptTag,
                AcceptTagType = AcceptTagType,
                RejectTag = RejectTag,
                RejectTagType = RejectTagType,
                ProgramNumberTag = ProgramNumberTag,
                ProgramNumberTagType = ProgramNumberTagType,
                CycleCountTag = CycleCountTag,
                CycleCountTagType = CycleCountTagType,
                TorqueHighLimitTag = TorqueHighLimitTag,
                TorqueHighLimitTagType = TorqueHighLimitTagType,
                TorqueLowLimitTag = TorqueLowLimitTag,
                TorqueLowLimitTagType = TorqueLowLimitTagType,
                TorqueResultTag = TorqueResultTag,
                TorqueResultTagType = TorqueResultTagType,
                AngleHighLimitTag = AngleHighLimitTag,
                AngleHighLimitTagType = AngleHighLimitTagType,
                AngleLowLimitTag = AngleLowLimitTag,
                AngleLowLimitTagType = AngleLowLimitTagType,
                AngleResultTag = AngleResultTag,
                AngleResultTagType = AngleResultTagType,
            };
        }
    }
}
