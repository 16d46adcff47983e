/*
 * Editable, change-notifying form of a HeartbeatEntity. The constructor copies the entity's ten
 * settings into ReactiveUI properties, the view edits them, and InitializeModel builds a new
 * entity back from the current values. Display attributes group the settings into Common
 * (transaction push and polling rate), Inputs (trigger tag) and Outputs (response tag). The
 * services, the entity and the generateNewIdentifier flag go to BaseViewModel, whose constructor
 * runs before any property is copied.
 */
using System.ComponentModel.DataAnnotations;
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class HeartbeatViewModel : BaseViewModel<HeartbeatEntity>
    {
        /// <summary>
        /// The base constructor runs first, so these assignments raise change notifications only
        /// where a value differs from the field's default.
        /// </summary>
        public HeartbeatViewModel(ICopyPasteService copyPasteService, IPollingViewService workflowService, HeartbeatEntity entity, bool generateNewIdentifier) : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            this.PushTransaction = entity.PushTransaction;
            this.Frequency = entity.Frequency;
            this.GlobalTriggerTag = entity.GlobalTriggerTag;
            this.TriggerBaseTag = entity.TriggerBaseTag;
            this.TriggerTag = entity.TriggerTag;
            this.TriggerTagType = entity.TriggerTagType;
            this.GlobalResponseTag = entity.GlobalResponseTag;
            this.ResponseBaseTag = entity.ResponseBaseTag;
            this.ResponseTag = entity.ResponseTag;
            this.ResponseTagType = entity.ResponseTagType;
        }

        private bool _pushTransaction;
        /// <summary>
        /// RaiseAndSetIfChanged stores the value and raises PropertyChanged only when it differs
        /// from the current one, so setting the same value again stays quiet.
        /// </summary>
        [Display(Name = "Push Transaction", GroupName = "Common")] public bool PushTransaction { get => _pushTransaction; set => this.RaiseAndSetIfChanged(ref _pushTransaction, value); }

        private int _frequency;
        /// <summary>
        /// Frequency is stored as given; nothing here checks for zero or negative rates.
        /// </summary>
        [Display(Name = "Polling Rate", GroupName = "Common")] public int Frequency { get => _frequency; set => this.RaiseAndSetIfChanged(ref _frequency, value); }

        private bool _globalTriggerTag;
        /// <summary>
        /// Trigger and response settings have the same four parts: global-scope flag, base tag, tag
        /// and TagType.
        /// </summary>
        [Display(Name = "Global Scope Trigger Tag", GroupName = "Inputs")] public bool GlobalTriggerTag { get => _globalTriggerTag; set => this.RaiseAndSetIfChanged(ref _globalTriggerTag, value); }

        private string _triggerBaseTag;
        [Display(Name = "Trigger Base Tag", GroupName = "Inputs")] public string TriggerBaseTag { get => _triggerBaseTag; set => this.RaiseAndSetIfChanged(ref _triggerBaseTag, value); }

        private string _triggerTag;
        [Display(Name = "Trigger Tag", GroupName = "Inputs")] public string TriggerTag { get => _triggerTag; set => this.RaiseAndSetIfChanged(ref _triggerTag, value); }

        private TagType _triggerTagType;
        [Display(Name = "Trigger Tag Type", GroupName = "Inputs")] public TagType TriggerTagType { get => _triggerTagType; set => this.RaiseAndSetIfChanged(ref _triggerTagType, value); }

        private bool _globalResponseTag;
        [Display(Name = "Global Scope Response Tag", GroupName = "Outputs")] public bool GlobalResponseTag { get => _globalResponseTag; set => this.RaiseAndSetIfChanged(ref _globalResponseTag, value); }

        private string _responseBaseTag;
        [Display(Name = "Response Base Tag", GroupName = "Outputs")] public string ResponseBaseTag { get => _responseBaseTag; set => this.RaiseAndSetIfChanged(ref _responseBaseTag, value); }

        private string _responseTag;
        [Display(Name = "Response Tag", GroupName = "Outputs")] public string ResponseTag { get => _responseTag; set => this.RaiseAndSetIfChanged(ref _responseTag, value); }

        private TagType _responseTagType;
        [Display(Name = "Response Tag Type", GroupName = "Outputs")] public TagType ResponseTagType { get => _responseTagType; set => this.RaiseAndSetIfChanged(ref _responseTagType, value); }

        /// <summary>
        /// Builds a fresh entity rather than updating the one passed in. A property added to the
        /// constructor copy must be added here as well, or its edits never reach the entity.
        /// </summary>
        protected override HeartbeatEntity InitializeModel()
        {
            return new HeartbeatEntity
            {
                PushTransaction = this.PushTransaction,
                Frequency = this.Frequency,
                GlobalTriggerTag = this.GlobalTriggerTag,
                TriggerBaseTag = this.TriggerBaseTag,
                TriggerTag = this.TriggerTag,
                TriggerTagType = this.TriggerTagType,
                GlobalResponseTag = this.GlobalResponseTag,
                ResponseBaseTag = this.ResponseBaseTag,
                ResponseTag = this.ResponseTag,
                ResponseTagType = this.ResponseTagType
            };
        }
    }
}
