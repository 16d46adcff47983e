/*
 * Edits the settings of a secondary continuation-build check: a polling rate, input tags that
 * trigger it and identify the part, and output tags that receive the response and the OK or NOK
 * result. Each tag name is paired with a TagType, and most have a Global flag or a base tag for
 * scope. The constructor copies an existing ContinuationBuildEntity into properties that raise
 * change notifications, and InitializeModel copies them back into a new entity. Saving does not
 * walk Children. It inserts one standard-character record named by IdentifierStdCharName into
 * either the text or the numeric store, picked by IdentifierTagType.
 */
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Module.Polling.ControlLogix.UserControl;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class SecondaryContinuationBuildViewModel : BaseParentViewModel<ContinuationBuildEntity>
    {
        /// <summary>
        /// The two stores Saving writes to, one for text and one for numeric standard characters.
        /// Only one of them is used per save.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        private readonly ISimpleSaveDataAccess<TextStdChar> _textStdCharDataAccess;
        /// <summary>
        /// Backing fields for the bindable properties, in the same order the constructor assigns
        /// them and InitializeModel copies them out.
        /// </summary>
        private bool _pushTransaction;
        private int _frequency;
        private bool _globalTriggerTag;
        private string _triggerBaseTag;
        private string _triggerTag;
        private TagType _triggerTagType;
        private string _areaNameTag;
        private TagType _areaNameTagType;
        private string _identifierStdCharName;
        private string _identifierTag;
        private TagType _identifierTagType;
        private bool _globalResponseTag;
        private string _responseBaseTag;
        private string _responseTag;
        private TagType _responseTagType;
        private string _serialNumberResponseTag;
        private TagType _serialNumberResponseTagType;
        private string _partNumberResponseTag;
        private TagType _partNumberResponseTagType;
        private string _okToBuildTag;
        private TagType _okToBuildTagType;
        private string _nokToBuildTag;
        private TagType _nokToBuildTagType;

        /// <summary>
        /// Takes the entity to edit plus the two data-access services. The base class receives the
        /// copy/paste service, the workflow service, the factories and the entity.
        /// </summary>
        public SecondaryContinuationBuildViewModel(
            Serilog.ILogger logger,
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess,
            ISimpleSaveDataAccess<TextStdChar> textStdCharDataAccess,
            IReadOnlyList<IViewWrappingFactory> factories,
            ContinuationBuildEntity entity,
            bool generateNewIdentifier
            ) : base(copyPasteService, workflowService, factories, entity, generateNewIdentifier)
        {
            // Both stores are checked before any property is set, so a missing service fails the
            // construction and never gets as far as Saving.
            this._numericStdCharDataAccess = numericStdCharDataAccess ?? throw new ArgumentNullException(nameof(numericStdCharDataAccess));
            this._textStdCharDataAccess = textStdCharDataAccess ?? throw new ArgumentNullException(nameof(textStdCharDataAccess));

            // Goes through the setters, so each starting value raises a change notification just
            // as a user edit would.
            this.PushTransaction = entity.PushTransaction;
            this.Frequency = entity.Frequency;
            this.GlobalTriggerTag = entity.GlobalTriggerTag;
            this.TriggerBaseTag = entity.TriggerBaseTag;
            this.TriggerTag = entity.TriggerTag;
            this.TriggerTagType = entity.TriggerTagType;
            this.AreaNameTag = entity.AreaNameTag;
            this.AreaNameTagType = entity.AreaNameTagType;
            this.IdentifierStdCharName = entity.IdentifierStdCharName;
            this.IdentifierTag = entity.IdentifierTag;
            this.IdentifierTagType = entity.IdentifierTagType;
            this.GlobalResponseTag = entity.GlobalResponseTag;
            this.ResponseBaseTag = entity.ResponseBaseTag;
            this.ResponseTag = entity.ResponseTag;
            this.ResponseTagType = entity.ResponseTagType;
            this.SerialNumberResponseTag = entity.SerialNumberResponseTag;
            this.SerialNumberResponseTagType = entity.SerialNumberResponseTagType;
            this.PartNumberResponseTag = entity.PartNumberResponseTag;
            this.PartNumberResponseTagType = entity.PartNumberResponseTagType;
            this.OkToBuildTag = entity.OkToBuildTag;
            this.OkToBuildTagType = entity.OkToBuildTagType;
            this.NokToBuildTag = entity.NokToBuildTag;
            this.NokToBuildTagType = entity.NokToBuildTagType;
        }

        [Display(Name = "Push Transaction", GroupName = "Common")]
        public bool PushTransaction
        {
            get => this._pushTransaction;
            set => this.RaiseAndSetIfChanged(ref this._pushTransaction, value);
        }
        /// <summary>
        /// Shown to users as "Polling Rate". This file gives no unit for the number.
        /// </summary>
        [Display(Name = "Polling Rate", GroupName = "Common")]
        public int Frequency
        {
            get => this._frequency;
            set => this.RaiseAndSetIfChanged(ref this._frequency, value);
        }
        /// <summary>
        /// Together with TriggerBaseTag, this sets the scope of the trigger tag. The two are stored
        /// as separate values.
        /// </summary>
        [Display(Name = "Global Scope Trigger Tag", GroupName = "Inputs")]
        public bool GlobalTriggerTag
        {
            get => this._globalTriggerTag;
            set => this.RaiseAndSetIfChanged(ref this._globalTriggerTag, value);
        }
        [Display(Name = "Trigger Base Tag", GroupName = "Inputs")]
        public string TriggerBaseTag
        {
            get => this._triggerBaseTag;
            set => this.RaiseAndSetIfChanged(ref this._triggerBaseTag, value);
        }

        /// <summary>
        /// The tag name and its TagType are edited as a pair. Changing one does not update the
        /// other.
        /// </summary>
        [Display(Name = "Trigger Tag", GroupName = "Inputs")]
        public string TriggerTag
        {
            get => this._triggerTag;
            set => this.RaiseAndSetIfChanged(ref this._triggerTag, value);
        }

        [Display(Name = "Trigger Tag Type", GroupName = "Inputs")]
        public TagType TriggerTagType
        {
            get => this._triggerTagType;
            set => this.RaiseAndSetIfChanged(ref this._triggerTagType, value);
        }
        /// <summary>
        /// An input tag holding the area name, with its own type.
        /// </summary>
        [Display(Name = "Area Name Tag", GroupName = "Inputs")]
        public string AreaNameTag
        {
            get => this._areaNameTag;
            set => this.RaiseAndSetIfChanged(ref this._areaNameTag, value);
        }
        [Display(Name = "Area Name Tag Type", GroupName = "Inputs")]
        public TagType AreaNameTagType
        {
            get => this._areaNameTagType;
            set => this.RaiseAndSetIfChanged(ref this._areaNameTagType, value);
        }
        /// <summary>
        /// Chosen with BothStdCharEditor, which writes its SelectedItem into this string. Saving
        /// uses this name whether it creates a text or a numeric standard character, because
        /// IdentifierTagType decides which store gets the record.
        /// </summary>
        [Display(Name = "Identifier Std Char Name", GroupName = "Inputs")]
        [Editor(typeof(BothStdCharEditor), nameof(BothStdCharEditor.SelectedItem))]
        public string IdentifierStdCharName
        {
            get => this._identifierStdCharName;
            set => this.RaiseAndSetIfChanged(ref this._identifierStdCharName, value);
        }

        [Display(Name = "Identifier Tag", GroupName = "Inputs")]
        public string IdentifierTag
        {
            get => this._identifierTag;
            set => this.RaiseAndSetIfChanged(ref this._identifierTag, value);
        }

        /// <summary>
        /// This value picks the branch in Saving: SmartString creates a text record, and any other
        /// TagType creates a numeric record.
        /// </summary>
        [Display(Name = "Identifier Tag Type", GroupName = "Inputs")]
        public TagType IdentifierTagType
        {
            get => this._identifierTagType;
            set => this.RaiseAndSetIfChanged(ref this._identifierTagType, value);
        }

        /// <summary>
        /// The output tags start here. The response tag follows the same pattern as the trigger: a
        /// global flag, a base tag, a tag name and a type.
        /// </summary>
        [Display(Name = "Global Scope Response Tag", GroupName = "Outputs")]
        public bool GlobalResponseTag
        {
            get => this._globalResponseTag;
            set => this.RaiseAndSetIfChanged(ref this._globalResponseTag, value);
        }

        [Display(Name = "Response Base Tag", GroupName = "Outputs")]
        public string ResponseBaseTag
        {
            get => this._responseBaseTag;
            set => this.RaiseAndSetIfChanged(ref this._responseBaseTag, value);
        }
        [Display(Name = "Response Tag", GroupName = "Outputs")]
        public string ResponseTag
        {
            get => this._responseTag;
            set => this.RaiseAndSetIfChanged(ref this._responseTag, value);
        }
        [Display(Name = "Response Tag Type", GroupName = "Outputs")]
        public TagType ResponseTagType
        {
            get => this._responseTagType;
            set => this.RaiseAndSetIfChanged(ref this._responseTagType, value);
        }

        /// <summary>
        /// Serial and part number responses each have a name and a TagType. Neither has a scope
        /// flag of its own.
        /// </summary>
        [Display(Name = "Serial Number Response Tag", GroupName = "Outputs")]
        public string SerialNumberResponseTag
        {
            get => this._serialNumberResponseTag;
            set => this.RaiseAndSetIfChanged(ref this._serialNumberResponseTag, value);
        }

        [Display(Name = "Serial Number Response Tag Type", GroupName = "Outputs")]
        public TagType SerialNumberResponseTagType
        {
            get => this._serialNumberResponseTagType;
            set => this.RaiseAndSetIfChanged(ref this._serialNumberResponseTagType, value);
        }
        [Display(Name = "Part Number Response Tag", GroupName = "Outputs")]
        public string PartNumberResponseTag
        {
            get => this._partNumberResponseTag;
            set => this.RaiseAndSetIfChanged(ref this._partNumberResponseTag, value);
        }
        [Display(Name = "Part Number Response Tag Type", GroupName = "Outputs")]
        public TagType PartNumberResponseTagType
        {
            get => this._partNumberResponseTagType;
            set => this.RaiseAndSetIfChanged(ref this._partNumberResponseTagType, value);
        }

        /// <summary>
        /// The OK and NOK build results go to separate tags, each with its own type.
        /// </summary>
        [Display(Name = "OK to Build Tag", GroupName = "Outputs")]
        public string OkToBuildTag
        {
            get => this._okToBuildTag;
            set => this.RaiseAndSetIfChanged(ref this._okToBuildTag, value);
        }

        [Display(Name = "OK to Build Tag Type", GroupName = "Outputs")]
        public TagType OkToBuildTagType
        {
            get => this._okToBuildTagType;
            set => this.RaiseAndSetIfChanged(ref this._okToBuildTagType, value);
        }

        [Display(Name = "NOK to Build Tag", GroupName = "Outputs")]
        public string NokToBuildTag
        {
            get => this._nokToBuildTag;
            set => this.RaiseAndSetIfChanged(ref this._nokToBuildTag, value);
        }
        [Display(Name = "NOK to Build Tag Type", GroupName = "Outputs")]
        public TagType NokToBuildTagType
        {
            get => this._nokToBuildTagType;
            set => this.RaiseAndSetIfChanged(ref this._nokToBuildTagType, value);
        }

        /// <summary>
        /// The areaId argument is ignored. Only one standard-character record is inserted, and the
        /// insert task is returned without awaiting, so the caller observes its completion and any
        /// failure.
        /// </summary>
        protected override Task Saving(short? areaId = null)
        {
            // Only SmartString takes the text path. For example, a numeric tag type falls through
            // and creates a NumericStdChar with the same name.
            if (this.IdentifierTagType == TagType.SmartString)
            {
                var textStdChar = TextStdChar.Default(this.IdentifierStdCharName);
                // Sets the flag on the default record before inserting, so the stored record is
                // marked as secondary.
                textStdChar.IsSecondaryStdChar = true;

                // The callback passed to InsertAsync does nothing, so no reply from the insert is
                // handled here.
                return this._textStdCharDataAccess.InsertAsync<object>(textStdChar, d => { }, false);
            }

            // Reached for every TagType other than SmartString.
            var numericStdChar = NumericStdChar.Default(this.IdentifierStdCharName);
            numericStdChar.IsSecondaryStdChar = true;

            return this._numericStdCharDataAccess.InsertAsync<object>(numericStdChar, d => { }, false);
        }

        /// <summary>
        /// Builds a new entity from the current property values, including edits made since
        /// construction. The entity passed to the constructor is left unchanged.
        /// </summary>
        protected override ContinuationBuildEntity InitializeModel()
            => new ContinuationBuildEntity
            {
                PushTransaction = this.PushTransaction,
                Frequency = this.Frequency,
                GlobalTriggerTag = this.GlobalTriggerTag,
                TriggerBaseTag = this.TriggerBaseTag,
                TriggerTag = this.TriggerTag,
                TriggerTagType = this.TriggerTagType,
                AreaNameTag = this.AreaNameTag,
                AreaNameTagType = this.AreaNameTagType,
                IdentifierStdCharName = this.IdentifierStdCharName,
                IdentifierTag = this.IdentifierTag,
                IdentifierTagType = this.IdentifierTagType,
                GlobalResponseTag = this.GlobalResponseTag,
                ResponseBaseTag = this.ResponseBaseTag,
                ResponseTag = this.ResponseTag,
                ResponseTagType = this.ResponseTagType,
                SerialNumberResponseTag = this.SerialNumberResponseTag,
                SerialNumberResponseTagType = this.SerialNumberResponseTagType,
                PartNumberResponseTag = this.PartNumberResponseTag,
                PartNumberResponseTagType = this.PartNumberResponseTagType,
                OkToBuildTag = this.OkToBuildTag,
                OkToBuildTagType = this.OkToBuildTagType,
                NokToBuildTag = this.NokToBuildTag,
                NokToBuildTagType = this.NokToBuildTagType,
            };
    }
}
