/*
 * Edits a WriteDataEntity inside a parent view model: common settings (push transaction, polling
 * rate, status validation), input tags for trigger, area name, serial number, part number, accept,
 * reject and reject code, and a response tag for output. Each tag is a name paired with a TagType,
 * and only the trigger and response tags also carry a global-scope flag and a base tag. The
 * constructor copies 23 values from the entity into notifying properties, InitializeModel writes
 * the same 23 into a new entity, and Saving inserts a fixed text characteristic through the
 * injected data access.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class WriteDataViewModel : BaseParentViewModel<WriteDataEntity>
    {
        #region Fields

        /// <summary>
        /// Used only by Saving, which writes the same "REJECT_REASON" characteristic through it on
        /// every save.
        /// </summary>
        private readonly ISimpleSaveDataAccess<TextStdChar> _textStdCharDataAccess;
        /// <summary>
        /// Carried to and from the entity only; nothing in this class reads it.
        /// </summary>
        private bool _pushTransaction;
        private int _frequency;
        private WriteDataStatusValidationEnum _statusValidation;
        /// <summary>
        /// The trigger tag is addressed by four fields: the global-scope flag, a base tag, the tag
        /// and its TagType; the response tag below uses the same four-field pattern.
        /// </summary>
        private bool _globalTriggerTag;
        private string _triggerBaseTag;
        private string _triggerTag;
        /// <summary>
        /// Each of the eight tag names is paired with its own field of the Logix library's TagType
        /// enum, so tags of different types can be configured side by side.
        /// </summary>
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _triggerTagType;
        /// <summary>
        /// From area name through reject code, each input is only a tag name plus TagType, with no
        /// scope flag or base tag of its own.
        /// </summary>
        private string _areaNameTag;
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _areaNameTagType;
        private string _serialNumberTag;
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _serialNumberTagType;
        private string _partNumberTag;
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _partNumberTagType;
        private string _acceptTag;
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _acceptTagType;
        private string _rejectTag;
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _rejectTagType;
        private string _rejectCodeTag;
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _rejectCodeTagType;
        private bool _globalResponseTag;
        private string _responseBaseTag;
        private string _responseTag;
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _responseTagType;

        #endregion

        #region Ctors

        public WriteDataViewModel(ILogger logger,
            RallaRex.View.Interfaces.ICopyPasteService copyPasteService,
            RallaRex.Polling.Interfaces.IPollingViewService workflowService,
            ISimpleSaveDataAccess<TextStdChar> textStdCharDataAccess,
            IReadOnlyList<RallaRex.Polling.Interfaces.IViewWrappingFactory> factories,
            WriteDataEntity entity,
            bool generateNewIdentifier) :
            base(copyPasteService,
                workflowService,
                factories,
                entity,
                generateNewIdentifier)
        {
            // Checked after the base constructor has run; a null service throws
            // ArgumentNullException and the view model is not created.
            _textStdCharDataAccess = textStdCharDataAccess ?? throw new ArgumentNullException(nameof(textStdCharDataAccess));

            // Every setter uses RaiseAndSetIfChanged, so only values differing from the field
            // defaults raise notifications during construction; entity must not be null because
            // each member is read directly.
            PushTransaction = entity.PushTransaction;
            Frequency = entity.Frequency;
            StatusValidation = entity.StatusValidation;
            GlobalTriggerTag = entity.GlobalTriggerTag;
            TriggerBaseTag = entity.TriggerBaseTag;
            TriggerTag = entity.TriggerTag;
            TriggerTagType = entity.TriggerTagType;
            AreaNameTag = entity.AreaNameTag;
            AreaNameTagType = entity.AreaNameTagType;
            SerialNumberTag = entity.SerialNumberTag;
            SerialNumberTagType = entity.SerialNumberTagType;
            PartNumberTag = entity.PartNumberTag;
            PartNumberTagType = entity.PartNumberTagType;
            AcceptTag = entity.AcceptTag;
            AcceptTagType = entity.AcceptTagType;
            RejectTag = entity.RejectTag;
            RejectTagType = entity.RejectTagType;
            RejectCodeTag = entity.RejectCodeTag;
            RejectCodeTagType = entity.RejectCodeTagType;
            GlobalResponseTag = entity.GlobalResponseTag;
            ResponseBaseTag = entity.ResponseBaseTag;
            ResponseTag = entity.ResponseTag;
            ResponseTagType = entity.ResponseTagType;
        }

        #endregion

        #region Properties

        /// <summary>
        /// The three properties in the "Common" group are general settings rather than tag
        /// addresses.
        /// </summary>
        [Display(Name = "Push Transaction", GroupName = "Common")]
        public bool PushTransaction
        {
            get => _pushTransaction;
            set => this.RaiseAndSetIfChanged(ref _pushTransaction, value);
        }

        /// <summary>
        /// An int with no check in the setter, so zero or negative values pass through to the
        /// entity unchanged; the grid labels it "Polling Rate".
        /// </summary>
        [Display(Name = "Polling Rate", GroupName = "Common")]
        public int Frequency
        {
            get => _frequency;
            set => this.RaiseAndSetIfChanged(ref _frequency, value);
        }

        /// <summary>
        /// Takes any WriteDataStatusValidationEnum value; the constructor and InitializeModel pass
        /// it through without interpreting it.
        /// </summary>
        [Display(Name = "Status Validation", GroupName = "Common")]
        public WriteDataStatusValidationEnum StatusValidation
        {
            get => _statusValidation;
            set => this.RaiseAndSetIfChanged(ref _statusValidation, value);
        }

        /// <summary>
        /// The "Inputs" group holds the trigger tag and the six data tags; the "Outputs" group
        /// holds only the response tag fields.
        /// </summary>
        [Display(Name = "Global Scope Trigger Tag", GroupName = "Inputs")]
        public bool GlobalTriggerTag
        {
            get => _globalTriggerTag;
            set => this.RaiseAndSetIfChanged(ref _globalTriggerTag, value);
        }

        [Display(Name = "Trigger Base Tag", GroupName = "Inputs")]
        public string TriggerBaseTag
        {
            get => _triggerBaseTag;
            set => this.RaiseAndSetIfChanged(ref _triggerBaseTag, value);
        }

        [Display(Name = "Trigger Tag", GroupName = "Inputs")]
        public string TriggerTag
        {
            get => _triggerTag;
            set => this.RaiseAndSetIfChanged(ref _triggerTag, value);
        }

        [Display(Name = "Trigger Tag Type", GroupName = "Inputs")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType TriggerTagType
        {
            get => _triggerTagType;
            set => this.RaiseAndSetIfChanged(ref _triggerTagType, value);
        }

        [Display(Name = "Area Name Tag", GroupName = "Inputs")]
        public string AreaNameTag
        {
            get => _areaNameTag;
            set => this.RaiseAndSetIfChanged(ref _areaNameTag, value);
        }

        [Display(Name = "Area Name Tag Type", GroupName = "Inputs")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType AreaNameTagType
        {
            get => _areaNameTagType;
            set => this.RaiseAndSetIfChanged(ref _areaNameTagType, value);
        }

        /// <summary>
        /// Serial number and part number each get a separate tag and TagType pair, set
        /// independently of the trigger tag's scope and base tag.
        /// </summary>
        [Display(Name = "Serial Number Tag", GroupName = "Inputs")]
        public string SerialNumberTag
        {
            get => _serialNumberTag;
            set => this.RaiseAndSetIfChanged(ref _serialNumberTag, value);
        }

        [Display(Name = "Serial Number Tag Type", GroupName = "Inputs")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType SerialNumberTagType
        {
            get => _serialNumberTagType;
            set => this.RaiseAndSetIfChanged(ref _serialNumberTagType, value);
        }

        [Display(Name = "Part Number Tag", GroupName = "Inputs")]
        public string PartNumberTag
        {
            get => _partNumberTag;
            set => this.RaiseAndSetIfChanged(ref _partNumberTag, value);
        }

        [Display(Name = "Part Number Tag Type", GroupName = "Inputs")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType PartNumberTagType
        {
            get => _partNumberTagType;
            set => this.RaiseAndSetIfChanged(ref _partNumberTagType, value);
        }

        /// <summary>
        /// Accept and reject are separate tags, each with its own TagType, so they can address tags
        /// of different types.
        /// </summary>
        [Display(Name = "Accept Tag", GroupName = "Inputs")]
        public string AcceptTag
        {
            get => _acceptTag;
            set => this.RaiseAndSetIfChanged(ref _acceptTag, value);
        }

        [Display(Name = "Accept Tag Type", GroupName = "Inputs")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType AcceptTagType
        {
            get => _acceptTagType;
            set => this.RaiseAndSetIfChanged(ref _acceptTagType, value);
        }

        [Display(Name = "Reject Tag", GroupName = "Inputs")]
        public string RejectTag
        {
            get => _rejectTag;
            set => this.RaiseAndSetIfChanged(ref _rejectTag, value);
        }

        [Display(Name = "Reject Tag Type", GroupName = "Inputs")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType RejectTagType
        {
            get => _rejectTagType;
            set => this.RaiseAndSetIfChanged(ref _rejectTagType, value);
        }

        /// <summary>
        /// Reject code has its own tag and TagType, distinct from the reject tag above it.
        /// </summary>
        [Display(Name = "Reject Code Tag", GroupName = "Inputs")]
        public string RejectCodeTag
        {
            get => _rejectCodeTag;
            set => this.RaiseAndSetIfChanged(ref _rejectCodeTag, value);
        }

        [Display(Name = "Reject Code Tag Type", GroupName = "Inputs")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType RejectCodeTagType
        {
            get => _rejectCodeTagType;
            set => this.RaiseAndSetIfChanged(ref _rejectCodeTagType, value);
        }

        /// <summary>
        /// The response fields mirror the trigger tag's four-field layout but sit in the "Outputs"
        /// group.
        /// </summary>
        [Display(Name = "Global Scope Response Tag", GroupName = "Outputs")]
        public bool GlobalResponseTag
        {
            get => _globalResponseTag;
            set => this.RaiseAndSetIfChanged(ref _globalResponseTag, value);
        }

        [Display(Name = "Response Base Tag", GroupName = "Outputs")]
        public string ResponseBaseTag
        {
            get => _responseBaseTag;
            set => this.RaiseAndSetIfChanged(ref _responseBaseTag, value);
        }

        [Display(Name = "Response Tag", GroupName = "Outputs")]
        public string ResponseTag
        {
            get => _responseTag;
            set => this.RaiseAndSetIfChanged(ref _responseTag, value);
        }

        [Display(Name = "Response Tag Type", GroupName = "Outputs")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType ResponseTagType
        {
            get => _responseTagType;
            set => this.RaiseAndSetIfChanged(ref _responseTagType, value);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Reads no property of this view model: each save builds
        /// TextStdChar.Default("REJECT_REASON") and inserts it through the text service, returning
        /// that task unawaited so its failure surfaces to the caller. The callback does nothing
        /// with what it receives.
        /// </summary>
        protected override Task Saving(short? areaId = null)
        {
            var tsc = TextStdChar.Default("REJECT_REASON");

            return _textStdCharDataAccess.InsertAsync<object>(tsc, d => { }, false);
        }

        /// <summary>
        /// Writes the same 23 values the constructor reads, in the same order; a property added to
        /// only one side would be dropped when the entity is rebuilt.
        /// </summary>
        protected override WriteDataEntity InitializeModel()
        {
            return new WriteDataEntity
            {
                PushTransaction = PushTransaction,
                Frequency = Frequency,
                StatusValidation = StatusValidation,
                GlobalTriggerTag = GlobalTriggerTag,
                TriggerBaseTag = TriggerBaseTag,
                TriggerTag = TriggerTag,
                TriggerTagType = TriggerTagType,
                AreaNameTag = AreaNameTag,
                AreaNameTagType = AreaNameTagType,
                SerialNumberTag = SerialNumberTag,
                SerialNumberTagType = SerialNumberTagType,
                PartNumberTag = PartNumberTag,
                PartNumberTagType = PartNumberTagType,
                AcceptTag = AcceptTag,
                AcceptTagType = AcceptTagType,
                RejectTag = RejectTag,
                RejectTagType = RejectTagType,
                RejectCodeTag = RejectCodeTag,
                RejectCodeTagType = RejectCodeTagType,
                GlobalResponseTag = GlobalResponseTag,
                ResponseBaseTag = ResponseBaseTag,
                ResponseTag = ResponseTag,
                ResponseTagType = ResponseTagType
            };
        }

        #endregion
    }
}
