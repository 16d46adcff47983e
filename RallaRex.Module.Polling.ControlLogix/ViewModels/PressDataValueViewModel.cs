/*
 * Edits a PressDataValueEntity: a characteristic name, a global-scope flag, a base tag, and ten
 * tag entries. Each entry is a tag string paired with a TagType, covering accept, reject, program
 * number, cycle count, and force and distance high limit, low limit and result. The constructor
 * copies the entity's values into the reactive properties. The properties then serve as the
 * editable state, shown under the "Input" group with their Display labels. InitializeModel turns
 * that state back into a new entity, and Saving stores a NumericStdChar built from the chosen
 * characteristic name.
 */
namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    #region Usings

    using RallaRex.Database.Interfaces;
    using RallaRex.Database.Interfaces.Model.Core;
    using RallaRex.Module.Polling.ControlLogix.UserControl;
    using RallaRex.Polling.ControlLogix.Infrastructure.Models;

    using AutomatedSolutions.Win.Comm.AB.Logix;

 
    using RallaRex.Polling.Interfaces;
    using RallaRex.View.Interfaces;

    using ReactiveUI;

    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Reactive;
    using System.Reactive.Linq;
    using System.Threading.Tasks;
    using System.Windows;

    using Telerik.Windows.Controls.Data.PropertyGrid;

    #endregion

    /// <summary>The press data value view model.</summary>
    public class PressDataValueViewModel : BaseViewModel<PressDataValueEntity>
    {
        #region Fields

        /// <summary>The _std char name data access.</summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar>
            _numericStdCharDataAccess;

        /// <summary>Backing value for the <see cref="StdCharName" /> property</summary>
        private string _stdCharName;

        /// <summary>
        /// Backing field for GlobalScopeTag
        /// </summary>
        private bool _globalScopeTag;

        /// <summary>
        /// Backing value for the <see cref="BaseTag"/> property
        /// </summary>
        private string _baseTag;

        /// <summary>
        /// Backing value for the <see cref="AcceptTag"/> property
        /// </summary>
        private string _acceptTag;

        /// <summary>
        /// Backing value for the <see cref="AcceptTagType"/> property
        /// </summary>
        private TagType _acceptTagType;

        /// <summary>
        /// Backing value for the <see cref="RejectTag"/> property
        /// </summary>
        private string _rejectTag;

        /// <summary>
        /// Backing value for the <see cref="RejectTagType"/> property
        /// </summary>
        private TagType _rejectTagType;

        /// <summary>
        /// Backing value for the <see cref="ProgramNumberTag"/> property
        /// </summary>
        private string _programNumberTag;

        /// <summary>
        /// Backing value for the <see cref="ProgramNumberTagType"/> property
        /// </summary>
        private TagType _programNumberTagType;

        /// <summary>
        /// Backing value for the <see cref="CycleCountTag"/> property
        /// </summary>
        private string _cycleCountTag;

        /// <summary>
        /// Backing value for the <see cref="CycleCountTagType"/> property
        /// </summary>
        private TagType _cycleCountTagType;

        /// <summary>
        /// Backing value for the <see cref="ForceHighLimitTag"/> property
        /// </summary>
        private string _forceHighLimitTag;

        /// <summary>
        /// Backing value for the <see cref="ForceHighLimitTagType"/> property
        /// </summary>
        private TagType _forceHighLimitTagType;

        /// <summary>
        /// Backing value for the <see cref="ForceLowLimitTag"/> property
        /// </summary>
        private string _forceLowLimitTag;

        /// <summary>
        /// Backing value for the <see cref="ForceLowLimitTagType"/> property
        /// </summary>
        private TagType _forceLowLimitTagType;

        /// <summary>
        /// Backing value for the <see cref="ForceResultTag"/> property
        /// </summary>
        private string _forceResultTag;

        /// <summary>
        /// Backing value for the <see cref="ForceResultTagType"/> property
        /// </summary>
        private TagType _forceResultTagType;

        /// <summary>
        /// Backing value for the <see cref="DistanceHighLimitTag"/> property
        /// </summary>
        private string _distanceHighLimitTag;

        /// <summary>
        /// Backing value for the <see cref="DistanceHighLimitTagType"/> property
        /// </summary>
        private TagType _distanceHighLimitTagType;

        /// <summary>
        /// Backing value for the <see cref="DistanceLowLimitTag"/> property
        /// </summary>
        private string _distanceLowLimitTag;

        /// <summary>
        /// Backing value for the <see cref="DistanceLowLimitTagType"/> property
        /// </summary>
        private TagType _distanceLowLimitTagType;

        /// <summary>
        /// Backing value for the <see cref="DistanceResultTag"/> property
        /// </summary>
        private string _distanceResultTag;

        /// <summary>
        /// Backing value for the <see cref="DistanceResultTagType"/> property
        /// </summary>
        private TagType _distanceResultTagType;


        #endregion

        #region Constructors and Destructors

        /// <summary>Initializes a new instance of the <see cref="PressDataValueViewModel"/> class.</summary>
        /// <param name="copyPasteService">The copy Paste Service.</param>
        /// <param name="workflowService">The workflow service.</param>
        /// <param name="numericStdCharDataAccess">The std char name data access.</param>
        /// <param name="entity">The entity.</param>
        /// <param name="generateNewIdentifier">if set to <c>true</c> [generate new identifier].</param>
        public PressDataValueViewModel(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar>
                numericStdCharDataAccess,
            PressDataValueEntity entity,
            bool generateNewIdentifier)
            : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            // The null check runs before any entity value is read, so a missing data access fails
            // at construction rather than later inside Saving.
            _numericStdCharDataAccess = numericStdCharDataAccess
                                        ?? throw new ArgumentNullException(nameof(numericStdCharDataAccess));
            // Values go through the property setters rather than straight into the fields.
            // RaiseAndSetIfChanged therefore raises a change notification for every value that
            // differs from its field default (null, false or the default TagType). Every value
            // read here must also be written back in InitializeModel, or it is lost on the round
            // trip.
            this.StdCharName = entity.StdCharName;
            this.GlobalScopeTag = entity.GlobalScopeTag;
            this.BaseTag = entity.BaseTag;
            // From here on, each tag is copied as a name-then-type pair. A new tag needs a backing
            // field pair, a property pair, a pair of lines here and a pair of lines in
            // InitializeModel.
            this.AcceptTag = entity.AcceptTag;
            this.AcceptTagType = entity.AcceptTagType;
            this.RejectTag = entity.RejectTag;
            this.RejectTagType = entity.RejectTagType;
            this.ProgramNumberTag = entity.ProgramNumberTag;
            this.ProgramNumberTagType = entity.ProgramNumberTagType;
            this.CycleCountTag = entity.CycleCountTag;
            this.CycleCountTagType = entity.CycleCountTagType;
            this.ForceHighLimitTag = entity.ForceHighLimitTag;
            this.ForceHighLimitTagType = entity.ForceHighLimitTagType;
            this.ForceLowLimitTag = entity.ForceLowLimitTag;
            this.ForceLowLimitTagType = entity.ForceLowLimitTagType;
            this.ForceResultTag = entity.ForceResultTag;
            this.ForceResultTagType = entity.ForceResultTagType;
            this.DistanceHighLimitTag = entity.DistanceHighLimitTag;
            this.DistanceHighLimitTagType = entity.DistanceHighLimitTagType;
            this.DistanceLowLimitTag = entity.DistanceLowLimitTag;
            this.DistanceLowLimitTagType = entity.DistanceLowLimitTagType;
            this.DistanceResultTag = entity.DistanceResultTag;
            this.DistanceResultTagType = entity.DistanceResultTagType;
        }

        #endregion

        #region Public Properties

        /// <summary>Gets or sets the std char name.</summary>
        [Display(Name = "Characteristic Name", GroupName = "Input")]
        [Editor(typeof(NumericStdCharEditor), nameof(NumericStdCharEditor.SelectedItem))]
        public string StdCharName
        {
            // The getter returns the backing field directly, so it reflects whichever value last
            // passed through the setter, whether it came from the constructor or from the editor.
            get => _stdCharName;
            // The Editor attribute above binds NumericStdCharEditor's SelectedItem to this
            // property. Whatever name ends up here is the one Saving passes to
            // NumericStdChar.Default.
            set { this.RaiseAndSetIfChanged(ref _stdCharName, value); }
        }

        /// <summary>
        /// GroupName "Input" is shared by every property in this class, so the property grid shows
        /// them all in one group. Name is only the label and does not affect binding or
        /// persistence.
        /// </summary>
        [Display(Name="Global Scope Tag", GroupName = "Input")]
        public bool GlobalScopeTag
        {
            get => _globalScopeTag;
            // RaiseAndSetIfChanged assigns the field and raises the change notification only when
            // the value differs. Setting true while the field already holds true changes nothing
            // and notifies no listener.
            set => this.RaiseAndSetIfChanged(ref _globalScopeTag, value);
        }

        [Display(Name = "Base Tag", GroupName = "Input")]
        public string BaseTag
        {
            get => _baseTag;
            // BaseTag is stored as entered, with no trimming or validation in this class.
            set => this.RaiseAndSetIfChanged(ref _baseTag, value);
        }

        /// <summary>
        /// Accept and reject are two separate tag/type pairs, each with its own string and TagType.
        /// Setting one does not touch the other.
        /// </summary>
        [Display(Name = "Accept Status Tag", GroupName = "Input")]
        public string AcceptTag
        {
            get => _acceptTag;
            set => this.RaiseAndSetIfChanged(ref _acceptTag, value);
        }

        /// <summary>
        /// A TagType is a value type, so the field always holds a value. When the entity supplies
        /// none, it holds the enum's default.
        /// </summary>
        [Display(Name = "Accept Status Tag Type", GroupName = "Input")]
        public TagType AcceptTagType
        {
            get => _acceptTagType;
            set => this.RaiseAndSetIfChanged(ref _acceptTagType, value);
        }

        [Display(Name = "Reject Status Tag", GroupName = "Input")]
        public string RejectTag
        {
            get => _rejectTag;
            set => this.RaiseAndSetIfChanged(ref _rejectTag, value);
        }

        [Display(Name = "Reject Status Tag Type", GroupName = "Input")]
        public TagType RejectTagType
        {
            get => _rejectTagType;
            set => this.RaiseAndSetIfChanged(ref _rejectTagType, value);
        }

        /// <summary>
        /// The program number and cycle count entries follow the same tag-string-plus-TagType
        /// layout as accept and reject.
        /// </summary>
        [Display(Name = "Program Number Tag", GroupName = "Input")]
        public string ProgramNumberTag
        {
            get => _programNumberTag;
            set => this.RaiseAndSetIfChanged(ref _programNumberTag, value);
        }

        [Display(Name = "Program Number Tag Type", GroupName = "Input")]
        public TagType ProgramNumberTagType
        {
            get => _programNumberTagType;
            set => this.RaiseAndSetIfChanged(ref _programNumberTagType, value);
        }

        [Display(Name = "Cycle Count Tag", GroupName = "Input")]
        public string CycleCountTag
        {
            get => _cycleCountTag;
            set => this.RaiseAndSetIfChanged(ref _cycleCountTag, value);
        }

        [Display(Name = "Cycle Count Tag Type", GroupName = "Input")]
        public TagType CycleCountTagType
        {
            get => _cycleCountTagType;
            set => this.RaiseAndSetIfChanged(ref _cycleCountTagType, value);
        }

        /// <summary>
        /// Force is described by three pairs: high limit, low limit and result. Each has its own
        /// tag and type, and nothing here checks that they are consistent with one another.
        /// </summary>
        [Display(Name = "Force High Limit Tag", GroupName = "Input")]
        public string ForceHighLimitTag
        {
            get => _forceHighLimitTag;
            set => this.RaiseAndSetIfChanged(ref _forceHighLimitTag, value);
        }

        [Display(Name = "Force High Limit Tag Type", GroupName = "Input")]
        public TagType ForceHighLimitTagType
        {
            get => _forceHighLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _forceHighLimitTagType, value);
        }

        /// <summary>
        /// The label text is displayed exactly as written in the attribute. Renaming it changes
        /// only what the grid shows, not the property name used by InitializeModel.
        /// </summary>
        [Display(Name = "ForceLow Limit Tag", GroupName = "Input")]
        public string ForceLowLimitTag
        {
            get => _forceLowLimitTag;
            set => this.RaiseAndSetIfChanged(ref _forceLowLimitTag, value);
        }

        [Display(Name = "ForceLow Limit Tag Type", GroupName = "Input")]
        public TagType ForceLowLimitTagType
        {
            get => _forceLowLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _forceLowLimitTagType, value);
        }

        [Display(Name = "ForceResult Tag", GroupName = "Input")]
        public string ForceResultTag
        {
            get => _forceResultTag;
            set => this.RaiseAndSetIfChanged(ref _forceResultTag, value);
        }

        [Display(Name = "ForceResult Tag Type", GroupName = "Input")]
        public TagType ForceResultTagType
        {
            get => _forceResultTagType;
            set => this.RaiseAndSetIfChanged(ref _forceResultTagType, value);
        }

        /// <summary>
        /// Distance mirrors force with its own high limit, low limit and result pairs, in the same
        /// order as the force pairs.
        /// </summary>
        [Display(Name = "Distance High Limit Tag", GroupName = "Input")]
        public string DistanceHighLimitTag
        {
            get => _distanceHighLimitTag;
            set => this.RaiseAndSetIfChanged(ref _distanceHighLimitTag, value);
        }

        [Display(Name = "Distance High Limit Tag Type", GroupName = "Input")]
        public TagType DistanceHighLimitTagType
        {
            get => _distanceHighLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _distanceHighLimitTagType, value);
        }

        [Display(Name = "Distance Low Limit Tag", GroupName = "Input")]
        public string DistanceLowLimitTag
        {
            get => _distanceLowLimitTag;
            set => this.RaiseAndSetIfChanged(ref _distanceLowLimitTag, value);
        }

        [Display(Name = "Distance Low Limit Tag Type", GroupName = "Input")]
        public TagType DistanceLowLimitTagType
        {
            get => _distanceLowLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _distanceLowLimitTagType, value);
        }

        [Display(Name = "Distance Result Tag", GroupName = "Input")]
        public string DistanceResultTag
        {
            get => _distanceResultTag;
            set => this.RaiseAndSetIfChanged(ref _distanceResultTag, value);
        }

        /// <summary>
        /// This is the last pair. Its field is the last one copied in the constructor and the last
        /// one written in InitializeModel.
        /// </summary>
        [Display(Name = "Distance Result Tag Type", GroupName = "Input")]
        public TagType DistanceResultTagType
        {
            get => _distanceResultTagType;
            set => this.RaiseAndSetIfChanged(ref _distanceResultTagType, value);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Saving ignores areaId and edits none of the tag properties. It only stores a
        /// characteristic record for the currently selected StdCharName. The insert task is
        /// returned unawaited, so a failure surfaces to whoever awaits Saving.
        /// </summary>
        protected override Task Saving(short? areaId = null)
        {
            // NumericStdChar.Default builds the record from the name alone. None of the tags or
            // tag types feed into it.
            var stdC = NumericStdChar.Default(this.StdCharName);
            // The callback passed to InsertAsync has an empty body, so any value handed to it is
            // discarded. The third argument is passed as false.
            return _numericStdCharDataAccess.InsertAsync<object>(stdC, d => { }, false);
        }

        /// <summary>
        /// InitializeModel is the inverse of the constructor's copy step. It builds a fresh entity
        /// from the current property values on each call. The strings are immutable and the TagType
        /// values are copied, so later edits to this view model do not change an entity already
        /// returned.
        /// </summary>
        protected override PressDataValueEntity InitializeModel()
        {
            // The initializer must list the same twenty-three members that the constructor reads,
            // so that loading and then saving keeps every value.
            return new PressDataValueEntity()
            {
                StdCharName = StdCharName,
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
                ForceHighLimitTag = ForceHighLimitTag,
                ForceHighLimitTagType = ForceHighLimitTagType,
                ForceLowLimitTag = ForceLowLimitTag,
                ForceLowLimitTagType = ForceLowLimitTagType,
                ForceResultTag = ForceResultTag,
                ForceResultTagType = ForceResultTagType,
                DistanceHighLimitTag = DistanceHighLimitTag,
                DistanceHighLimitTagType = DistanceHighLimitTagType,
                DistanceLowLimitTag = DistanceLowLimitTag,
                DistanceLowLimitTagType = DistanceLowLimitTagType,
                DistanceResultTag = DistanceResultTag,
                DistanceResultTagType = DistanceResultTagType,
            };
        }

        #endregion
    }
}
