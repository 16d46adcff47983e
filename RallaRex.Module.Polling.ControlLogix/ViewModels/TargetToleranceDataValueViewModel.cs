/*
 * Edits a step that names a numeric characteristic and describes six tags, each paired with its
 * tag type: accept status, reject status, cycle count, target, tolerance and result. A base tag
 * and a global-scope flag sit beside them. The constructor copies every value from the entity into
 * change-notifying properties, and InitializeModel copies them all back into a new entity, so the
 * two lists must stay in step when a tag is added or removed. Saving always inserts a default
 * numeric characteristic named by StdCharName.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

using AutomatedSolutions.Win.Comm.AB.Logix;

using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Module.Polling.ControlLogix.UserControl;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;

using ReactiveUI;

using Telerik.Windows.Controls.Data.PropertyGrid;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels {
    public class TargetToleranceDataValueViewModel : BaseViewModel<TargetToleranceDataValueEntity> {
        /// <summary>
        /// Only the numeric store is held, because Saving never creates a text record.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;

        private string _stdCharName;

        private bool _globalScopeTag;

        private string _baseTag;

        /// <summary>
        /// Each tag name below is paired with a TagType field; a pair is loaded, exposed and
        /// written back together.
        /// </summary>
        private string _acceptTag;

        private TagType _acceptTagType;

        private string _rejectTag;

        private TagType _rejectTagType;

        private string _cycleCountTag;

        private TagType _cycleCountTagType;

        private string _targetTag;

        private TagType _targetTagType;

        private string _toleranceTag;

        private TagType _toleranceTagType;

        private string _resultTag;

        private TagType _resultTagType;

        public TargetToleranceDataValueViewModel(ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess,
            TargetToleranceDataValueEntity entity,
            bool generateNewIdentifier) : base(entity, copyPasteService, workflowService, generateNewIdentifier) {
            // A null store fails here rather than on the first save.
            _numericStdCharDataAccess = numericStdCharDataAccess ?? throw new ArgumentNullException(nameof(numericStdCharDataAccess));
            // Every field is set through its setter, so each loaded value that differs from its
            // default raises a change notification. Any property left out here would keep its
            // default and then be written back by InitializeModel as that default.
            StdCharName = entity.StdCharName;
            BaseTag = entity.BaseTag;
            GlobalScopeTag = entity.GlobalScopeTag;
            AcceptTag = entity.AcceptTag;
            AcceptTagType = entity.AcceptTagType;
            RejectTag = entity.RejectTag;
            RejectTagType = entity.RejectTagType;
            CycleCountTag = entity.CycleCountTag;
            CycleCountTagType = entity.CycleCountTagType;
            TargetTag = entity.TargetTag;
            TargetTagType = entity.TargetTagType;
            ToleranceTag = entity.ToleranceTag;
            ToleranceTagType = entity.ToleranceTagType;
            ResultTag = entity.ResultTag;
            ResultTagType = entity.ResultTagType;
        }

        /// <summary>
        /// The name is picked through NumericStdCharEditor, which fits Saving always creating a
        /// numeric characteristic.
        /// </summary>
        [Display(Name = "Characteristic Name", GroupName = "Input")]
        [Editor(typeof(NumericStdCharEditor), nameof(NumericStdCharEditor.SelectedItem))]
        public string StdCharName {
            get => _stdCharName;
            set => this.RaiseAndSetIfChanged(ref _stdCharName, value);
        }

        /// <summary>
        /// Unlike the sibling value view models, which put the tag settings under Output, every
        /// property here is grouped under Input.
        /// </summary>
        [Display(Name = "Global Scope Tag", GroupName = "Input")]
        public bool GlobalScopeTag {
            get => _globalScopeTag;
            set => this.RaiseAndSetIfChanged(ref _globalScopeTag, value);
        }

        [Display(Name = "Base Tag", GroupName = "Input")]
        public string BaseTag {
            get => _baseTag;
            set => this.RaiseAndSetIfChanged(ref _baseTag, value);
        }

        [Display(Name = "Accept Status Tag", GroupName = "Input")]
        public string AcceptTag {
            get => _acceptTag;
            set => this.RaiseAndSetIfChanged(ref _acceptTag, value);
        }

        /// <summary>
        /// One of six tag-type properties. Each is stored separately, so tags in the same step can
        /// have different types.
        /// </summary>
        [Display(Name = "Accept Status Tag Type", GroupName = "Input")]
        public TagType AcceptTagType {
            get => _acceptTagType;
            set => this.RaiseAndSetIfChanged(ref _acceptTagType, value);
        }

        [Display(Name = "Reject Status Tag", GroupName = "Input")]
        public string RejectTag {
            get => _rejectTag;
            set => this.RaiseAndSetIfChanged(ref _rejectTag, value);
        }

        [Display(Name = "Reject Status Tag Type", GroupName = "Input")]
        public TagType RejectTagType {
            get => _rejectTagType;
            set => this.RaiseAndSetIfChanged(ref _rejectTagType, value);
        }

        [Display(Name = "Cycle Count Tag", GroupName = "Input")]
        public string CycleCountTag {
            get => _cycleCountTag;
            set => this.RaiseAndSetIfChanged(ref _cycleCountTag, value);
        }

        [Display(Name = "Cycle Count Tag Type", GroupName = "Input")]
        public TagType CycleCountTagType {
            get => _cycleCountTagType;
            set => this.RaiseAndSetIfChanged(ref _cycleCountTagType, value);
        }

        [Display(Name = "Target Tag", GroupName = "Input")]
        public string TargetTag {
            get => _targetTag;
            set => this.RaiseAndSetIfChanged(ref _targetTag, value);
        }

        [Display(Name = "Target Tag Type", GroupName = "Input")]
        public TagType TargetTagType {
            get => _targetTagType;
            set => this.RaiseAndSetIfChanged(ref _targetTagType, value);
        }

        [Display(Name = "Tolerance Tag", GroupName = "Input")]
        public string ToleranceTag {
            get => _toleranceTag;
            set => this.RaiseAndSetIfChanged(ref _toleranceTag, value);
        }

        [Display(Name = "Tolerance Tag Type", GroupName = "Input")]
        public TagType ToleranceTagType {
            get => _toleranceTagType;
            set => this.RaiseAndSetIfChanged(ref _toleranceTagType, value);
        }

        [Display(Name = "Result Tag", GroupName = "Input")]
        public string ResultTag {
            get => _resultTag;
            set => this.RaiseAndSetIfChanged(ref _resultTag, value);
        }

        [Display(Name = "Result Tag Type", GroupName = "Input")]
        public TagType ResultTagType {
            get => _resultTagType;
            set => this.RaiseAndSetIfChanged(ref _resultTagType, value);
        }

        /// <summary>
        /// None of the six tag types is consulted: a String result tag still produces
        /// NumericStdChar.Default(StdCharName).
        /// </summary>
        protected override Task Saving(short? areaId = null) {
            var obj = NumericStdChar.Default(StdCharName);

            // The insert task is returned directly, so its completion and any fault reach the
            // caller of Saving.
            return _numericStdCharDataAccess.InsertAsync<object>(obj, d => {
            }, false);
        }

        /// <summary>
        /// Copies all fifteen current property values into a new entity. A property missing from
        /// this list would be saved with its default value.
        /// </summary>
        protected override TargetToleranceDataValueEntity InitializeModel() {
            return new TargetToleranceDataValueEntity {
                StdCharName = StdCharName,
                BaseTag = BaseTag,
                GlobalScopeTag = GlobalScopeTag,
                AcceptTag = AcceptTag,
                AcceptTagType = AcceptTagType,
                RejectTag = RejectTag,
                RejectTagType = RejectTagType,
                CycleCountTag = CycleCountTag,
                CycleCountTagType = CycleCountTagType,
                TargetTag = TargetTag,
                TargetTagType = TargetTagType,
                ToleranceTag = ToleranceTag,
                ToleranceTagType = ToleranceTagType,
                ResultTag = ResultTag,
                ResultTagType = ResultTagType
            };
        }
    }
}
