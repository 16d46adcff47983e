/*
 * Edits a LabelPrintEntity and its children. The base class first wraps the children and builds
 * the Add menu. The constructor then copies sixteen scalar settings from the entity into
 * change-notifying properties, and InitializeModel writes the same sixteen into a new entity. The
 * property grid shows three groups: Common holds push transaction and polling rate. Inputs holds
 * the trigger tag and the area name, serial number and part number tags. Outputs holds the
 * response tag.
 */
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.View.Interfaces;
using RallaRex.Interfaces;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using System;
using System.Collections.Generic;
using ReactiveUI;
using System.ComponentModel.DataAnnotations;
using Serilog;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    /// <summary>
    /// IsSingleton is not overridden here, so Add may create any number of children of the same
    /// kind.
    /// </summary>
    public class LabelPrintViewModel : BaseParentViewModel<LabelPrintEntity>
    {
        #region Fields

        private bool _pushTransaction;
        private int _frequency;
        private bool _globalTriggerTag;
        private string _triggerBaseTag;
        private string _triggerTag;
        /// <summary>
        /// TagType here is the AutomatedSolutions Logix enum brought in by the using directive.
        /// </summary>
        private TagType _triggerTagType;
        private string _areaNameTag;
        private TagType _areaNameTagType;
        private string _serialNumberTag;
        private TagType _serialNumberTagType;
        private string _partNumberTag;
        private TagType _partNumberTagType;
        private bool _globalResponseTag;
        private string _responseBaseTag;
        private string _responseTag;
        private TagType _responseTagType;

        #endregion Fields

        #region Constructors

        /// <summary>
        /// The base constructor runs before these assignments, so the children and menu entries are
        /// already in place when the scalar values are copied.
        /// </summary>
        public LabelPrintViewModel(
            ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            LabelPrintEntity entity,
            bool generateNewIdentifier)
            : base(
                copyPasteService,
                workflowService,
                factories,
                entity,
                generateNewIdentifier)
        {
            // Each value passes through its setter, so a value that differs from the field's
            // default raises a change notification while the object is being built.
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
        }

        #endregion Constructors

        #region Properties: Public

        [Display(Name = "Push Transaction", GroupName = "Common")]
        public bool PushTransaction
        {
            get => _pushTransaction;
            set => this.RaiseAndSetIfChanged(ref _pushTransaction, value);
        }

        /// <summary>
        /// Frequency is shown as Polling Rate. It is a plain int with no range check here, so zero
        /// or negative values are kept as given.
        /// </summary>
        [Display(Name = "Polling Rate", GroupName = "Common")]
        public int Frequency
        {
            get => _frequency;
            set => this.RaiseAndSetIfChanged(ref _frequency, value);
        }

        /// <summary>
        /// The trigger is described by four settings: a global-scope flag, a base tag, the tag
        /// itself and its TagType. The response settings further down follow the same four-part
        /// shape.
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
        public TagType TriggerTagType
        {
            get => _triggerTagType;
            set => this.RaiseAndSetIfChanged(ref _triggerTagType, value);
        }

        /// <summary>
        /// Area name, serial number and part number each pair a tag string with its TagType, and
        /// unlike the trigger and response tags they have no base tag or global flag.
        /// </summary>
        [Display(Name = "Area Name Tag", GroupName = "Inputs")]
        public string AreaNameTag
        {
            get => _areaNameTag;
            set => this.RaiseAndSetIfChanged(ref _areaNameTag, value);
        }

        [Display(Name = "Area Name Tag Type", GroupName = "Inputs")]
        public TagType AreaNameTagType
        {
            get => _areaNameTagType;
            set => this.RaiseAndSetIfChanged(ref _areaNameTagType, value);
        }

        [Display(Name = "Serial Number Tag", GroupName = "Inputs")]
        public string SerialNumberTag
        {
            get => _serialNumberTag;
            set => this.RaiseAndSetIfChanged(ref _serialNumberTag, value);
        }

        [Display(Name = "Serial Number Tag Type", GroupName = "Inputs")]
        public TagType SerialNumberTagType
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
        public TagType PartNumberTagType
        {
            get => _partNumberTagType;
            set => this.RaiseAndSetIfChanged(ref _partNumberTagType, value);
        }

        /// <summary>
        /// The response settings mirror the trigger settings but are grouped under Outputs.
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
        public TagType ResponseTagType
        {
            get => _responseTagType;
            set => this.RaiseAndSetIfChanged(ref _responseTagType, value);
        }

        #endregion Properties: Public

        #region Methods

        /// <summary>
        /// Each of the sixteen properties is copied under the same name onto the new entity; this
        /// method itself sets no children.
        /// </summary>
        protected override LabelPrintEntity InitializeModel()
        {
            var model = new LabelPrintEntity()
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
                ResponseTagType = ResponseTagType
            };

            return model;
        }

        #endregion Methods
    }
}
