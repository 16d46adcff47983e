/*
 * Edits an UpdateReworkStrategyEntity: the output tag address (scope flag, base tag, tag, TagType)
 * and one input flag. Values flow from the entity into notifying properties in the constructor and
 * back out into a new entity in InitializeModel; nothing else happens in this class.
 */
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using ReactiveUI;
using System.ComponentModel.DataAnnotations;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class UpdateReworkStrategyViewModel : BaseViewModel<UpdateReworkStrategyEntity>
    {
        #region Fields

        private bool _globalScopeTag;
        private string _baseTag;
        private string _tag;
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _tagType;
        private bool _executeOnAcceptOverallStatus;

        #endregion

        #region Ctors

        public UpdateReworkStrategyViewModel(
            RallaRex.View.Interfaces.ICopyPasteService copyPasteService,
            RallaRex.Polling.Interfaces.IPollingViewService workflowService,
            UpdateReworkStrategyEntity entity,
            bool generateNewIdentifier) :
            base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            // Setters raise change notifications only when a value differs from the field default,
            // so false, null or the enum's zero value raise none here; order does not matter
            // because no setter depends on another.
            BaseTag = entity.BaseTag;
            Tag = entity.Tag;
            TagType = entity.TagType;
            GlobalScopeTag = entity.GlobalScopeTag;
            ExecuteOnAcceptOverallStatus = entity.ExecuteOnAcceptOverallStatus;
        }

        #endregion

        #region Properties

        /// <summary>
        /// This and the next three properties group under "Output" in the property grid, labelled
        /// by their Display names.
        /// </summary>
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

        [Display(Name = "Tag", GroupName = "Output")]
        public string Tag
        {
            get => _tag;
            set => this.RaiseAndSetIfChanged(ref _tag, value);
        }

        [Display(Name = "Tag Type", GroupName = "Output")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType TagType
        {
            get => _tagType;
            set => this.RaiseAndSetIfChanged(ref _tagType, value);
        }

        /// <summary>
        /// The only property in the "Input" group.
        /// </summary>
        [Display(Name = "Execute on Accept Overall Status", GroupName = "Input")]
        public bool ExecuteOnAcceptOverallStatus
        {
            get => _executeOnAcceptOverallStatus;
            set => this.RaiseAndSetIfChanged(ref _executeOnAcceptOverallStatus, value);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Returns a new entity holding the current five values, the reverse of the constructor;
        /// keep the two lists matched so no value is dropped.
        /// </summary>
        protected override UpdateReworkStrategyEntity InitializeModel()
        {
            return new UpdateReworkStrategyEntity
            {
                BaseTag = BaseTag,
                Tag = Tag,
                TagType = TagType,
                GlobalScopeTag = GlobalScopeTag,
                ExecuteOnAcceptOverallStatus = ExecuteOnAcceptOverallStatus
            };
        }

        #endregion
    }
}
