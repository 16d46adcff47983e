/*
 * Turns a PrimaryContinuationBuildEntity into a set of editable properties that report their
 * changes, and builds a new entity from the edited values. The constructor copies 24 settings from
 * the entity into matching properties. Each setter goes through ReactiveUI's RaiseAndSetIfChanged,
 * so bound views are notified only when a value actually changes. InitializeModel reads those
 * properties back into a fresh entity for the base class. The constructor, the properties and
 * InitializeModel must stay in step field for field.
 */
using Serilog;
using ReactiveUI;
using RallaRex.View.Interfaces;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using AutomatedSolutions.Win.Comm.AB.Logix;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    /// <summary>
    /// Holds one editable copy of the settings. Nothing in this class writes back to the entity
    /// passed in; edits live only in these properties until InitializeModel packs them into a new
    /// entity.
    /// </summary>
    public class PrimaryContinuationBuildViewModel : BaseParentViewModel<PrimaryContinuationBuildEntity>
    {
        #region Constructors

        /// <summary>
        /// The entity and services go to the base constructor first, so the base part is fully
        /// built before any property below is filled in. What generateNewIdentifier does is decided
        /// by the base.
        /// </summary>
        public PrimaryContinuationBuildViewModel(
            ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            PrimaryContinuationBuildEntity entity,
            bool generateNewIdentifier) : base(copyPasteService, workflowService, factories, entity, generateNewIdentifier)
        {
            // Each assignment goes through the property setter rather than the backing field. The
            // setter compares the entity value with the field's default (false, 0, null or the
            // enum default) and raises a notification only when they differ. A new setting must be
            // copied here as well as in InitializeModel, or it silently resets when the entity is
            // rebuilt.
            PushTransaction = entity.PushTransaction;
            Frequency = entity.Frequency;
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
            GlobalResponseTag = entity.GlobalResponseTag;
            ResponseBaseTag = entity.ResponseBaseTag;
            ResponseTag = entity.ResponseTag;
            ResponseTagType = entity.ResponseTagType;
            SerialNumberResponseTag = entity.SerialNumberResponseTag;
            SerialNumberResponseTagType = entity.SerialNumberResponseTagType;
            PartNumberResponseTag = entity.PartNumberResponseTag;
            PartNumberResponseTagType = entity.PartNumberResponseTagType;
            OkToBuildTag = entity.OkToBuildTag;
            OkToBuildTagType = entity.OkToBuildTagType;
            NokToBuildTag = entity.NokToBuildTag;
            NokToBuildTagType = entity.NokToBuildTagType;
        }

        #endregion Constructors


        #region Common

        /// <summary>
        /// The backing field is written only through the setter, so RaiseAndSetIfChanged always
        /// sees the old value to compare against.
        /// </summary>
        private bool _pushTransaction;
        /// <summary>
        /// Name is the label shown for the property and GroupName files it under Common. The
        /// properties here use three group names: Common, Inputs and Outputs.
        /// </summary>
        [Display(Name = "Push Transaction", GroupName = "Common")]
        public bool PushTransaction
        {
            get => _pushTransaction;
            // RaiseAndSetIfChanged compares old and new values with the default equality comparer.
            // If they are equal it does nothing; otherwise it stores the value and raises change
            // notifications named after this property through its caller-member-name parameter.
            set => this.RaiseAndSetIfChanged(ref _pushTransaction, value);
        }

        /// <summary>
        /// Frequency is a plain int with no range check. Zero or negative values are accepted and
        /// handed unchanged to the entity, and its unit is not fixed by this class.
        /// </summary>
        private int _frequency;
        [Display(Name = "Polling Rate", GroupName = "Common")]
        public int Frequency
        {
            get => _frequency;
            set => this.RaiseAndSetIfChanged(ref _frequency, value);
        }

        #endregion Common

        #region Inputs

        /// <summary>
        /// The scope flag is kept apart from TriggerBaseTag and TriggerTag. This class never
        /// combines the three; joining them into a tag address is left to whatever reads the
        /// entity.
        /// </summary>
        private bool _globalTriggerTag;
        [Display(Name = "Global Scope Trigger Tag", GroupName = "Inputs")]
        public bool GlobalTriggerTag
        {
            get => _globalTriggerTag;
            set => this.RaiseAndSetIfChanged(ref _globalTriggerTag, value);
        }

        /// <summary>
        /// Tag names are free strings. Null or empty values are not checked here and pass straight
        /// through to the entity.
        /// </summary>
        private string _triggerBaseTag;
        [Display(Name = "Trigger Base Tag", GroupName = "Inputs")]
        public string TriggerBaseTag
        {
            get => _triggerBaseTag;
            set => this.RaiseAndSetIfChanged(ref _triggerBaseTag, value);
        }

        private string _triggerTag;
        [Display(Name = "Trigger Tag", GroupName = "Inputs")]
        public string TriggerTag
        {
            get => _triggerTag;
            set => this.RaiseAndSetIfChanged(ref _triggerTag, value);
        }

        /// <summary>
        /// Every tag name from here on has a TagType partner. The base tags and the scope flags
        /// have none.
        /// </summary>
        private TagType _triggerTagType;
        [Display(Name = "Trigger Tag Type", GroupName = "Inputs")]
        public TagType TriggerTagType
        {
            get => _triggerTagType;
            set => this.RaiseAndSetIfChanged(ref _triggerTagType, value);
        }

        private string _areaNameTag;
        [Display(Name = "Area Name Tag", GroupName = "Inputs")]
        public string AreaNameTag
        {
            get => _areaNameTag;
            set => this.RaiseAndSetIfChanged(ref _areaNameTag, value);
        }

        private TagType _areaNameTagType;
        [Display(Name = "Area Name Tag Type", GroupName = "Inputs")]
        public TagType AreaNameTagType
        {
            get => _areaNameTagType;
            set => this.RaiseAndSetIfChanged(ref _areaNameTagType, value);
        }

        private string _serialNumberTag;
        [Display(Name = "Serial Number Tag", GroupName = "Inputs")]
        public string SerialNumberTag
        {
            get => _serialNumberTag;
            set => this.RaiseAndSetIfChanged(ref _serialNumberTag, value);
        }

        private TagType _serialNumberTagType;
        [Display(Name = "Serial Number Tag Type", GroupName = "Inputs")]
        public TagType SerialNumberTagType
        {
            get => _serialNumberTagType;
            set => this.RaiseAndSetIfChanged(ref _serialNumberTagType, value);
        }

        private string _partNumberTag;
        [Display(Name = "Part Number Tag", GroupName = "Inputs")]
        public string PartNumberTag
        {
            get => _partNumberTag;
            set => this.RaiseAndSetIfChanged(ref _partNumberTag, value);
        }

        private TagType _partNumberTagType;
        [Display(Name = "Part Number Tag Type", GroupName = "Inputs")]
        public TagType PartNumberTagType
        {
            get => _partNumberTagType;
            set => this.RaiseAndSetIfChanged(ref _partNumberTagType, value);
        }

        #endregion Inputs

        #region Outputs

        /// <summary>
        /// The outputs repeat the input pattern: a scope flag, a base tag and then named tags, each
        /// paired with a type.
        /// </summary>
        private bool _globalResponseTag;
        [Display(Name = "Global Scope Response Tag", GroupName = "Outputs")]
        public bool GlobalResponseTag
        {
            get => _globalResponseTag;
            set => this.RaiseAndSetIfChanged(ref _globalResponseTag, value);
        }

        private string _responseBaseTag;
        [Display(Name = "Response Base Tag", GroupName = "Outputs")]
        public string ResponseBaseTag
        {
            get => _responseBaseTag;
            set => this.RaiseAndSetIfChanged(ref _responseBaseTag, value);
        }

        private string _responseTag;
        [Display(Name = "Response Tag", GroupName = "Outputs")]
        public string ResponseTag
        {
            get => _responseTag;
            set => this.RaiseAndSetIfChanged(ref _responseTag, value);
        }

        private TagType _responseTagType;
        [Display(Name = "Response Tag Type", GroupName = "Outputs")]
        public TagType ResponseTagType
        {
            get => _responseTagType;
            set => this.RaiseAndSetIfChanged(ref _responseTagType, value);
        }

        private string _serialNumberResponseTag;
        [Display(Name = "Serial Number Response Tag", GroupName = "Outputs")]
        public string SerialNumberResponseTag
        {
            get => _serialNumberResponseTag;
            set => this.RaiseAndSetIfChanged(ref _serialNumberResponseTag, value);
        }

        private TagType _serialNumberResponseTagType;
        [Display(Name = "Serial Number Response Tag Type", GroupName = "Outputs")]
        public TagType SerialNumberResponseTagType
        {
            get => _serialNumberResponseTagType;
            set => this.RaiseAndSetIfChanged(ref _serialNumberResponseTagType, value);
        }

        private string _partNumberResponseTag;
        [Display(Name = "Part Number Response Tag", GroupName = "Outputs")]
        public string PartNumberResponseTag
        {
            get => _partNumberResponseTag;
            set => this.RaiseAndSetIfChanged(ref _partNumberResponseTag, value);
        }

        private TagType _partNumberResponseTagType;
        [Display(Name = "Part Number Response Tag Type", GroupName = "Outputs")]
        public TagType PartNumberResponseTagType
        {
            get => _partNumberResponseTagType;
            set => this.RaiseAndSetIfChanged(ref _partNumberResponseTagType, value);
        }

        /// <summary>
        /// The build-result tags have no base tag or scope flag of their own in this class.
        /// </summary>
        private string _okToBuildTag;
        [Display(Name = "OK to Build Tag", GroupName = "Outputs")]
        public string OkToBuildTag
        {
            get => _okToBuildTag;
            set => this.RaiseAndSetIfChanged(ref _okToBuildTag, value);
        }

        private TagType _okToBuildTagType;
        [Display(Name = "OK to Build Tag Type", GroupName = "Outputs")]
        public TagType OkToBuildTagType
        {
            get => _okToBuildTagType;
            set => this.RaiseAndSetIfChanged(ref _okToBuildTagType, value);
        }

        private string _nokToBuildTag;
        [Display(Name = "NOK to Build Tag", GroupName = "Outputs")]
        public string NokToBuildTag
        {
            get => _nokToBuildTag;
            set => this.RaiseAndSetIfChanged(ref _nokToBuildTag, value);
        }

        private TagType _nokToBuildTagType;
        [Display(Name = "NOK to Build Tag Type", GroupName = "Outputs")]
        public TagType NokToBuildTagType
        {
            get => _nokToBuildTagType;
            set => this.RaiseAndSetIfChanged(ref _nokToBuildTagType, value);
        }

        #endregion Outputs

        /// <summary>
        /// This is the base-class hook that produces the model. It builds a new entity from the
        /// current property values instead of returning the one passed to the constructor, so edits
        /// show up in the result. For example, if the entity arrived with Frequency 500 and the
        /// user set 250, the returned entity carries 250 while the original still holds 500.
        /// </summary>
        protected override PrimaryContinuationBuildEntity InitializeModel()
        {
            // Any setting left out of this initializer comes back as its type default in the
            // returned entity. A forgotten TriggerTagType, for instance, would revert to the enum
            // default even though the property held another value.
            return new PrimaryContinuationBuildEntity
            {
                PushTransaction = PushTransaction,
                Frequency = Frequency,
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
                GlobalResponseTag = GlobalResponseTag,
                ResponseBaseTag = ResponseBaseTag,
                ResponseTag = ResponseTag,
                ResponseTagType = ResponseTagType,
                SerialNumberResponseTag = SerialNumberResponseTag,
                SerialNumberResponseTagType = SerialNumberResponseTagType,
                PartNumberResponseTag = PartNumberResponseTag,
                PartNumberResponseTagType = PartNumberResponseTagType,
                OkToBuildTag = OkToBuildTag,
                OkToBuildTagType = OkToBuildTagType,
                NokToBuildTag = NokToBuildTag,
                NokToBuildTagType = NokToBuildTagType
            };
        }
    }
}
