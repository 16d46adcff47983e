/*
 * Holds an editable copy of one directed-build polling configuration. The constructor copies every
 * setting from a DirectedBuildEntity into change-notifying properties, the properties raise
 * PropertyChanged as they are edited, and InitializeModel builds a new entity from whatever values
 * they hold at that moment. Each property's Display attribute places it in one of three groups:
 * Common (push flag and polling rate), Inputs (trigger, area name, serial number and part number
 * tags) and Outputs (response, serial and part number response, and OK/NOK build tags). The
 * copy-paste service, workflow service, factory list and identifier flag go to the base class
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    /// <summary>
    /// Typed on DirectedBuildEntity, so the InitializeModel override must return that type; unlike
    /// PartSelectionValueViewModel, its base class also receives a list of view-wrapping factories.
    /// </summary>
    public class DirectedBuildViewModel : BaseParentViewModel<DirectedBuildEntity>
    {
        /// <summary>
        /// The base constructor runs before this body, so while it runs every property below still
        /// holds its default (false, 0, null, default(TagType)). The assignments then go through
        /// the setters, so each raises PropertyChanged only when the entity's value differs from
        /// that default: a Frequency of 250 notifies, a Frequency of 0 does not.
        /// </summary>
        public DirectedBuildViewModel(ILogger logger, ICopyPasteService copyPasteService, IPollingViewService workflowService, IReadOnlyList<IViewWrappingFactory> factories, DirectedBuildEntity entity, bool generateNewIdentifier)
            : base(copyPasteService, workflowService, factories, entity, generateNewIdentifier)
        {
            /* Common */
            PushTransaction = entity.PushTransaction;
            // Copied as is with no range check, so a zero or negative polling rate is kept and
            // later written back by InitializeModel.
            Frequency = entity.Frequency;
            /* Inputs */
            GlobalTriggerTag = entity.GlobalTriggerTag;
            // The trigger address is held as separate settings (a global-scope flag, a base tag, a
            // tag name and its TagType); nothing in this class combines them into one tag path.
            TriggerBaseTag = entity.TriggerBaseTag;
            TriggerTag = entity.TriggerTag;
            TriggerTagType = entity.TriggerTagType;
            AreaNameTag = entity.AreaNameTag;
            AreaNameTagType = entity.AreaNameTagType;
            // Serial number and part number inputs each pair a tag name with its own TagType, and
            // the two halves of a pair are copied independently, so one can be set while the other
            // stays at its default.
            SerialNumberTag = entity.SerialNumberTag;
            SerialNumberTagType = entity.SerialNumberTagType;
            PartNumberTag = entity.PartNumberTag;
            PartNumberTagType = entity.PartNumberTagType;
            /* Outputs */
            GlobalResponseTag = entity.GlobalResponseTag;
            // The response settings mirror the trigger settings: a global-scope flag, a base tag,
            // a tag name and a TagType.
            ResponseBaseTag = entity.ResponseBaseTag;
            ResponseTag = entity.ResponseTag;
            ResponseTagType = entity.ResponseTagType;
            SerialNumberResponseTag = entity.SerialNumberResponseTag;
            SerialNumberResponseTagType = entity.SerialNumberResponseTagType;
            PartNumberResponseTag = entity.PartNumberResponseTag;
            PartNumberResponseTagType = entity.PartNumberResponseTagType;
            // The OK and NOK build tags are separate settings; nothing here requires that only one
            // is filled in or that the two differ.
            OkToBuildTag = entity.OkToBuildTag;
            OkToBuildTagType = entity.OkToBuildTagType;
            NokToBuildTag = entity.NokToBuildTag;
            NokToBuildTagType = entity.NokToBuildTagType;
        }

        #region Publics

        /* Common */
        private bool _pushTransaction;
        /// <summary>
        /// Name is the label shown for the property and GroupName puts it under Common. A
        /// misspelled group name in any of these attributes would start a separate group in any
        /// view that groups by GroupName.
        /// </summary>
        [Display(Name = "Push Transaction", GroupName = "Common")]
        public bool PushTransaction
        {
            get { return _pushTransaction; }
            // RaiseAndSetIfChanged compares the new value with the field using the default
            // equality comparer, then writes the field and raises PropertyChanged only when they
            // differ, so setting true twice notifies once.
            set { this.RaiseAndSetIfChanged(ref _pushTransaction, value); }
        }

        private int _frequency;
        [Display(Name = "Polling Rate", GroupName = "Common")]
        public int Frequency
        {
            get { return _frequency; }
            // The int setter accepts any value, including zero or negative ones; any limit on the
            // polling rate must be enforced elsewhere.
            set { this.RaiseAndSetIfChanged(ref _frequency, value); }
        }

        /* Inputs */
        private bool _globalTriggerTag;
        /// <summary>
        /// Setting this flag does not clear or change TriggerBaseTag; both values are kept and
        /// copied to the entity as they are.
        /// </summary>
        [Display(Name = "Global Scope Trigger Tag", GroupName = "Inputs")]
        public bool GlobalTriggerTag
        {
            get { return _globalTriggerTag; }
            set { this.RaiseAndSetIfChanged(ref _globalTriggerTag, value); }
        }

        private string _triggerBaseTag;
        [Display(Name = "Trigger Base Tag", GroupName = "Inputs")]
        public string TriggerBaseTag
        {
            get { return _triggerBaseTag; }
            set { this.RaiseAndSetIfChanged(ref _triggerBaseTag, value); }
        }

        private string _triggerTag;
        [Display(Name = "Trigger Tag", GroupName = "Inputs")]
        public string TriggerTag
        {
            get { return _triggerTag; }
            // Strings compare by content, so assigning an equal string raises nothing, while
            // changing null to an empty string does raise, since the two are not equal.
            set { this.RaiseAndSetIfChanged(ref _triggerTag, value); }
        }

        private TagType _triggerTagType;
        [Display(Name = "Trigger Tag Type", GroupName = "Inputs")]
        public TagType TriggerTagType
        {
            get { return _triggerTagType; }
            // TagType is an enum from the Logix communication library; the setter does no check,
            // so any value of the enum's underlying type, including one that names no member, is
            // stored and passed on.
            set { this.RaiseAndSetIfChanged(ref _triggerTagType, value); }
        }

        private string _areaNameTag;
        [Display(Name = "Area Name Tag", GroupName = "Inputs")]
        public string AreaNameTag
        {
            get { return _areaNameTag; }
            set { this.RaiseAndSetIfChanged(ref _areaNameTag, value); }
        }

        private TagType _areaNameTagType;
        [Display(Name = "Area Name Tag Type", GroupName = "Inputs")]
        public TagType AreaNameTagType
        {
            get { return _areaNameTagType; }
            set { this.RaiseAndSetIfChanged(ref _areaNameTagType, value); }
        }

        private string _serialNumberTag;
        [Display(Name = "Serial Number Tag", GroupName = "Inputs")]
        public string SerialNumberTag
        {
            get { return _serialNumberTag; }
            set { this.RaiseAndSetIfChanged(ref _serialNumberTag, value); }
        }

        private TagType _serialNumberTagType;
        [Display(Name = "Serial Number Tag Type", GroupName = "Inputs")]
        public TagType SerialNumberTagType
        {
            get { return _serialNumberTagType; }
            set { this.RaiseAndSetIfChanged(ref _serialNumberTagType, value); }
        }

        private string _partNumberTag;
        [Display(Name = "Part Number Tag", GroupName = "Inputs")]
        public string PartNumberTag
        {
            get { return _partNumberTag; }
            set { this.RaiseAndSetIfChanged(ref _partNumberTag, value); }
        }

        private TagType _partNumberTagType;
        [Display(Name = "Part Number Tag Type", GroupName = "Inputs")]
        public TagType PartNumberTagType
        {
            get { return _partNumberTagType; }
            set { this.RaiseAndSetIfChanged(ref _partNumberTagType, value); }
        }

        /* Outputs */
        private bool _globalResponseTag;
        [Display(Name = "Global Scope Response Tag", GroupName = "Outputs")]
        public bool GlobalResponseTag
        {
            get { return _globalResponseTag; }
            // Like GlobalTriggerTag, this flag is independent of ResponseBaseTag; turning it on
            // leaves the base tag in place.
            set { this.RaiseAndSetIfChanged(ref _globalResponseTag, value); }
        }

        private string _responseBaseTag;
        [Display(Name = "Response Base Tag", GroupName = "Outputs")]
        public string ResponseBaseTag
        {
            get { return _responseBaseTag; }
            set { this.RaiseAndSetIfChanged(ref _responseBaseTag, value); }
        }

        private string _responseTag;
        [Display(Name = "Response Tag", GroupName = "Outputs")]
        public string ResponseTag
        {
            get { return _responseTag; }
            set { this.RaiseAndSetIfChanged(ref _responseTag, value); }
        }

        private TagType _responseTagType;
        [Display(Name = "Response Tag Type", GroupName = "Outputs")]
        public TagType ResponseTagType
        {
            get { return _responseTagType; }
            set { this.RaiseAndSetIfChanged(ref _responseTagType, value); }
        }

        private string _serialNumberResponseTag;
        [Display(Name = "Serial Number Response Tag", GroupName = "Outputs")]
        public string SerialNumberResponseTag
        {
            get { return _serialNumberResponseTag; }
            set { this.RaiseAndSetIfChanged(ref _serialNumberResponseTag, value); }
        }

        private TagType _serialNumberResponseTagType;
        [Display(Name = "Serial Number Response Tag Type", GroupName = "Outputs")]
        public TagType SerialNumberResponseTagType
        {
            get { return _serialNumberResponseTagType; }
            set { this.RaiseAndSetIfChanged(ref _serialNumberResponseTagType, value); }
        }

        private string _partNumberResponseTag;
        [Display(Name = "Part Number Response Tag", GroupName = "Outputs")]
        public string PartNumberResponseTag
        {
            get { return _partNumberResponseTag; }
            set { this.RaiseAndSetIfChanged(ref _partNumberResponseTag, value); }
        }

        private TagType _partNumberResponseTagType;
        [Display(Name = "Part Number Response Tag Type", GroupName = "Outputs")]
        public TagType PartNumberResponseTagType
        {
            get { return _partNumberResponseTagType; }
            set { this.RaiseAndSetIfChanged(ref _partNumberResponseTagType, value); }
        }

        private string _okToBuildTag;
        [Display(Name = "OK to Build Tag", GroupName = "Outputs")]
        public string OkToBuildTag
        {
            get { return _okToBuildTag; }
            set { this.RaiseAndSetIfChanged(ref _okToBuildTag, value); }
        }

        private TagType _okToBuildTagType;
        [Display(Name = "OK to Build Tag Type", GroupName = "Outputs")]
        public TagType OkToBuildTagType
        {
            get { return _okToBuildTagType; }
            set { this.RaiseAndSetIfChanged(ref _okToBuildTagType, value); }
        }

        private string _nokToBuildTag;
        [Display(Name = "NOK to Build Tag", GroupName = "Outputs")]
        public string NokToBuildTag
        {
            get { return _nokToBuildTag; }
            set { this.RaiseAndSetIfChanged(ref _nokToBuildTag, value); }
        }

        private TagType _nokToBuildTagType;
        [Display(Name = "NOK to Build Tag Type", GroupName = "Outputs")]
        public TagType NokToBuildTagType
        {
            get { return _nokToBuildTagType; }
            set { this.RaiseAndSetIfChanged(ref _nokToBuildTagType, value); }
        }

        #endregion Publics

        #region Overrides

        /// <summary>
        /// Builds a fresh entity from the current property values. Every copied value is a string,
        /// bool, int or enum, so the returned entity shares no mutable state with this view model:
        /// later edits here do not reach it, and each call returns a separate instance. Members of
        /// DirectedBuildEntity not listed here keep their defaults in the new instance.
        /// </summary>
        protected override DirectedBuildEntity InitializeModel()
        {
            // This list must stay in step with the constructor: a setting read in the constructor
            // but missing here is dropped from the built entity, and one set here but not read in
            // the constructor always starts at its default.
            return new DirectedBuildEntity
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
                NokToBuildTagType = NokToBuildTagType,
            };
        }

        #endregion Overrides
    }
}
