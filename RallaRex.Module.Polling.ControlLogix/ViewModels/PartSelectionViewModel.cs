/*
 * Editable, change-notifying form of a PartSelectionEntity, built like the heartbeat view model
 * but on BaseParentViewModel, which also receives the list of view-wrapping factories. The
 * constructor copies twelve settings from the entity, the view edits them as ReactiveUI properties
 * that Display attributes group into Common, Inputs and Outputs, and InitializeModel turns the
 * current values into a new entity. Besides the trigger and response tags, the Inputs group adds a
 * filter tag and its TagType.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class PartSelectionViewModel : BaseParentViewModel<PartSelectionEntity>
    {
        /// <summary>
        /// The arguments go to the base in its own order: services and factories first, then the
        /// entity and the flag. The base runs before these copies, so each copy raises a change
        /// only where it differs from the field default.
        /// </summary>
        public PartSelectionViewModel(ICopyPasteService copyPasteService, IPollingViewService workflowService, IReadOnlyList<IViewWrappingFactory> factories, PartSelectionEntity entity, bool generateNewIdentifier) : base(copyPasteService, workflowService, factories, entity, generateNewIdentifier)
        {
            this.PushTransaction = entity.PushTransaction;
            this.Frequency = entity.Frequency;
            this.TriggerBaseTag = entity.TriggerBaseTag;
            this.TriggerTag = entity.TriggerTag;
            this.TriggerTagType = entity.TriggerTagType;
            this.GlobalTriggerTag = entity.GlobalTriggerTag;
            this.FilterTag = entity.FilterTag;
            this.FilterTagType = entity.FilterTagType;
            this.ResponseBaseTag = entity.ResponseBaseTag;
            this.ResponseTag = entity.ResponseTag;
            this.ResponseTagType = entity.ResponseTagType;
            this.GlobalResponseTag = entity.GlobalResponseTag;
        }

        private bool _pushTransaction;
        /// <summary>
        /// As with every property here, RaiseAndSetIfChanged updates the field and raises
        /// PropertyChanged only on an actual change.
        /// </summary>
        [Display(Name = "Push Transaction", GroupName = "Common")] public bool PushTransaction { get => _pushTransaction; set => this.RaiseAndSetIfChanged(ref _pushTransaction, value); }

        private int _frequency;
        [Display(Name = "Polling Rate", GroupName = "Common")] public int Frequency { get => _frequency; set => this.RaiseAndSetIfChanged(ref _frequency, value); }

        private string _triggerBaseTag;
        [Display(Name = "Trigger Base Tag", GroupName = "Inputs")] public string TriggerBaseTag { get => _triggerBaseTag; set => this.RaiseAndSetIfChanged(ref _triggerBaseTag, value); }

        private string _triggerTag;
        [Display(Name = "Trigger Tag", GroupName = "Inputs")] public string TriggerTag { get => _triggerTag; set => this.RaiseAndSetIfChanged(ref _triggerTag, value); }

        private bool _globalTriggerTag;
        [Display(Name = "Global Scope Trigger Tag", GroupName = "Inputs")] public bool GlobalTriggerTag { get => _globalTriggerTag; set => this.RaiseAndSetIfChanged(ref _globalTriggerTag, value); }

        private TagType _triggerTagType;
        [Display(Name = "Trigger Tag Type", GroupName = "Inputs")] public TagType TriggerTagType { get => _triggerTagType; set => this.RaiseAndSetIfChanged(ref _triggerTagType, value); }

        private string _filterTag;
        /// <summary>
        /// The filter tag has a name and a TagType but, unlike the trigger and response tags, no
        /// base tag or global-scope flag.
        /// </summary>
        [Display(Name = "Filter Tag", GroupName = "Inputs")] public string FilterTag { get => _filterTag; set => this.RaiseAndSetIfChanged(ref _filterTag, value); }

        private TagType _filterTagType;
        [Display(Name = "Filter Tag Type", GroupName = "Inputs")] public TagType FilterTagType { get => _filterTagType; set => this.RaiseAndSetIfChanged(ref _filterTagType, value); }

        private string _responseBaseTag;
        [Display(Name = "Response Base Tag", GroupName = "Outputs")] public string ResponseBaseTag { get => _responseBaseTag; set => this.RaiseAndSetIfChanged(ref _responseBaseTag, value); }

        private string _responseTag;
        [Display(Name = "Response Tag", GroupName = "Outputs")] public string ResponseTag { get => _responseTag; set => this.RaiseAndSetIfChanged(ref _responseTag, value); }

        private bool _globalResponseTag;
        /// <summary>
        /// Declared after ResponseTag here but last in the constructor and initializer; the order
        /// in the three places has no effect.
        /// </summary>
        [Display(Name = "Global Scope Response Tag", GroupName = "Outputs")] public bool GlobalResponseTag { get => _globalResponseTag; set => this.RaiseAndSetIfChanged(ref _globalResponseTag, value); }

        private TagType _responseTagType;
        [Display(Name = "Response Tag Type", GroupName = "Outputs")] public TagType ResponseTagType { get => _responseTagType; set => this.RaiseAndSetIfChanged(ref _responseTagType, value); }

        /// <summary>
        /// Must list every property the constructor copies. A property left out here comes back
        /// with its type default in the new entity; for example, a missing FilterTagType would be
        /// reset to the enum's default value.
        /// </summary>
        protected override PartSelectionEntity InitializeModel()
        {
            return new PartSelectionEntity
            {
                PushTransaction = this.PushTransaction,
                Frequency = this.Frequency,
                TriggerBaseTag = this.TriggerBaseTag,
                TriggerTag = this.TriggerTag,
                TriggerTagType = this.TriggerTagType,
                GlobalTriggerTag = this.GlobalTriggerTag,
                FilterTag = this.FilterTag,
                FilterTagType = this.FilterTagType,
                ResponseBaseTag = this.ResponseBaseTag,
                ResponseTag = this.ResponseTag,
                ResponseTagType = this.ResponseTagType,
                GlobalResponseTag = this.GlobalResponseTag,
            };
        }
    }
}
