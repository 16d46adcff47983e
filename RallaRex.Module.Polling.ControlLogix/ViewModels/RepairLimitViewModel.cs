/*
 * Edits the settings of a RepairLimitEntity: whether the workflow runs on NOK to build, plus the
 * controller tag names and tag types grouped under Output. Each value is copied from the entity
 * into a notifying property in the constructor and copied back into a new entity by
 * InitializeModel. Unlike the value view models beside it, this class overrides no save step, so
 * it adds no database writes of its own.
 */
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;
using System.ComponentModel.DataAnnotations;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class RepairLimitViewModel : BaseViewModel<RepairLimitEntity>
    {
        private bool _executeOnNokToBuild;
        private bool _globalScopeTag;
        private string _baseTag;
        private string _repairableTag;
        /// <summary>
        /// Typed with the Logix driver's TagType enum, paired with RepairableTag so the tag name
        /// and its type are edited together.
        /// </summary>
        private TagType _repairableTagType;

        public RepairLimitViewModel(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            RepairLimitEntity entity,
            bool generateNewIdentifier) : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            // Values are assigned through the properties, so each one that differs from the field
            // default raises a change notification during construction.
            ExecuteOnNokToBuild = entity.ExecuteOnNokToBuild;
            BaseTag = entity.BaseTag;
            GlobalScopeTag = entity.GlobalScopeTag;
            RepairableTag = entity.RepairableTag;
            RepairableTagType = entity.RepairableTagType;
        }

        [Display(Name = "Execute Workflow on NOK to Build", GroupName = "Inputs")]
        public bool ExecuteOnNokToBuild
        {
            get => _executeOnNokToBuild;
            set => this.RaiseAndSetIfChanged(ref _executeOnNokToBuild, value);
        }

        [Display(Name = "Global Scope Tag", GroupName = "Output")]
        public bool GlobalScopeTag
        {
            get => _globalScopeTag;
            set => this.RaiseAndSetIfChanged(ref _globalScopeTag, value);
        }

        [Display(Name = "Base Tag", GroupName = "Output")]
        public string BaseTag
        {
            get => _baseTag;
            set => this.RaiseAndSetIfChanged(ref _baseTag, value);
        }

        [Display(Name = "Repairable Tag", GroupName = "Output")]
        public string RepairableTag
        {
            get => _repairableTag;
            set => this.RaiseAndSetIfChanged(ref _repairableTag, value);
        }

        [Display(Name = "Repairable Tag Type", GroupName = "Output")]
        public TagType RepairableTagType
        {
            get => _repairableTagType;
            set => this.RaiseAndSetIfChanged(ref _repairableTagType, value);
        }

        /// <summary>
        /// Property names map one for one onto the entity; when a tag is added, keep this list and
        /// the constructor's in step or the new value is dropped.
        /// </summary>
        protected override RepairLimitEntity InitializeModel() => new RepairLimitEntity
        {
            ExecuteOnNokToBuild = this.ExecuteOnNokToBuild,
            BaseTag = this.BaseTag,
            GlobalScopeTag = this.GlobalScopeTag,
            RepairableTag = this.RepairableTag,
            RepairableTagType = this.RepairableTagType,
        };
    }
}
