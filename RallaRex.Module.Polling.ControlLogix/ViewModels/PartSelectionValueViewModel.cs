/*
 * Holds an editable copy of one part-selection value entry. The constructor copies eleven settings
 * from a PartSelectionValueEntity into change-notifying properties, and InitializeModel builds a
 * new entity from their current values. ArrayIndex is the only Inputs setting. The Outputs are a
 * base tag with a global-scope flag, followed by tag-and-TagType pairs for part number, customer
 * part number, revision and part description.
 */
using System;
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
    /// Derives from BaseViewModel rather than the parent base class, so no factory list is
    /// involved, and the entity is passed to the base constructor first instead of last.
    /// </summary>
    public class PartSelectionValueViewModel : BaseViewModel<PartSelectionValueEntity>
    {
        /// <summary>
        /// The base constructor runs before the body; the assignments below then go through the
        /// setters, so each raises PropertyChanged only where the entity's value differs from the
        /// property's default.
        /// </summary>
        public PartSelectionValueViewModel(ICopyPasteService copyPasteService, IPollingViewService workflowService,
                                           PartSelectionValueEntity entity, bool generateNewIdentifier)
            : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            // ArrayIndex is a byte, so only values 0 to 255 can be held here or written back to
            // the entity.
            ArrayIndex = entity.ArrayIndex;
            BaseTag = entity.BaseTag;
            GlobalScopeTag = entity.GlobalScopeTag;
            PartNumberTag = entity.PartNumberTag;
            PartNumberTagType = entity.PartNumberTagType;
            CustomerPartNumberTag = entity.CustomerPartNumberTag;
            CustomerPartNumberTagType = entity.CustomerPartNumberTagType;
            RevisionTag = entity.RevisionTag;
            RevisionTagType = entity.RevisionTagType;
            PartDescriptionTag = entity.PartDescriptionTag;
            PartDescriptionTagType = entity.PartDescriptionTagType;
        }

        #region Publics

        /* Inputs */
        private byte _arrayIndex;
        /// <summary>
        /// The only setting in the Inputs group; every other property in this class is grouped
        /// under Outputs.
        /// </summary>
        [Display(Name = "Array Index", GroupName = "Inputs")]
        public byte ArrayIndex
        {
            get { return _arrayIndex; }
            set { this.RaiseAndSetIfChanged(ref _arrayIndex, value); }
        }

        /* Outputs */
        private string _baseTag;

        [Display(Name = "Base Tag", GroupName = "Outputs")]
        public string BaseTag
        {
            get { return _baseTag; }
            set { this.RaiseAndSetIfChanged(ref _baseTag, value); }
        }

        private bool _globalScopeTag;

        /// <summary>
        /// Setting this flag leaves BaseTag untouched; both are copied to the entity independently.
        /// </summary>
        [Display(Name = "Global Scope Tag", GroupName = "Outputs")]
        public bool GlobalScopeTag
        {
            get { return _globalScopeTag; }
            set { this.RaiseAndSetIfChanged(ref _globalScopeTag, value); }
        }

        private string _partNumberTag;

        [Display(Name = "Part Number Tag", GroupName = "Outputs")]
        public string PartNumberTag
        {
            get { return _partNumberTag; }
            set { this.RaiseAndSetIfChanged(ref _partNumberTag, value); }
        }

        private TagType _partNumberTagType;

        /// <summary>
        /// The setter stores any TagType value without checking it against the tag name above, so
        /// the name and its type can disagree.
        /// </summary>
        [Display(Name = "Part Number Tag Type", GroupName = "Outputs")]
        public TagType PartNumberTagType
        {
            get { return _partNumberTagType; }
            set { this.RaiseAndSetIfChanged(ref _partNumberTagType, value); }
        }

        private string _customerPartNumberTag;

        [Display(Name = "Customer Part Number Tag", GroupName = "Outputs")]
        public string CustomerPartNumberTag
        {
            get { return _customerPartNumberTag; }
            set { this.RaiseAndSetIfChanged(ref _customerPartNumberTag, value); }
        }

        private TagType _customerPartNumberTagType;

        [Display(Name = "Customer Part Number Tag Type", GroupName = "Outputs")]
        public TagType CustomerPartNumberTagType
        {
            get { return _customerPartNumberTagType; }
            set { this.RaiseAndSetIfChanged(ref _customerPartNumberTagType, value); }
        }

        private string _revisionTag;

        [Display(Name = "Revision Tag", GroupName = "Outputs")]
        public string RevisionTag
        {
            get { return _revisionTag; }
            set { this.RaiseAndSetIfChanged(ref _revisionTag, value); }
        }

        private TagType _revisionTagType;

        [Display(Name = "Revision Tag Type", GroupName = "Outputs")]
        public TagType RevisionTagType
        {
            get { return _revisionTagType; }
            set { this.RaiseAndSetIfChanged(ref _revisionTagType, value); }
        }

        private string _partDescriptionTag;

        [Display(Name = "Part Description Tag", GroupName = "Outputs")]
        public string PartDescriptionTag
        {
            get { return _partDescriptionTag; }
            set { this.RaiseAndSetIfChanged(ref _partDescriptionTag, value); }
        }

        private TagType _partDescriptionTagType;

        [Display(Name = "Part Description Tag Type", GroupName = "Outputs")]
        public TagType PartDescriptionTagType
        {
            get { return _partDescriptionTagType; }
            set { this.RaiseAndSetIfChanged(ref _partDescriptionTagType, value); }
        }

        #endregion Publics

        #region Overrides

        /// <summary>
        /// Returns a new entity on each call, built only from the eleven properties listed. All of
        /// them are bytes, bools, strings or enums, so later edits to this view model do not affect
        /// an entity already returned.
        /// </summary>
        protected override PartSelectionValueEntity InitializeModel()
        {
            // Keep this list in step with the constructor: a setting missing from one side is
            // either lost when the entity is built or never loaded from the entity.
            return new PartSelectionValueEntity
            {
                ArrayIndex = ArrayIndex,
                BaseTag = BaseTag,
                GlobalScopeTag = GlobalScopeTag,
                PartNumberTag = PartNumberTag,
                PartNumberTagType = PartNumberTagType,
                CustomerPartNumberTag = CustomerPartNumberTag,
                CustomerPartNumberTagType = CustomerPartNumberTagType,
                RevisionTag = RevisionTag,
                RevisionTagType = RevisionTagType,
                PartDescriptionTag = PartDescriptionTag,
                PartDescriptionTagType = PartDescriptionTagType,
            };
        }

        #endregion Overrides
    }
}
