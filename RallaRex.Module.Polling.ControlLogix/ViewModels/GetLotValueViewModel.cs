/*
 * Edits the settings of a GetLotValueEntity: an array index, a global-scope flag, a base tag, and
 * a name plus a Logix TagType for both the part number tag and the part description tag. The
 * constructor copies the values from the entity and InitializeModel writes them into a new one.
 * The description pair is renamed on the way: PartDescTag and PartDescTagType on the entity,
 * PartDescriptionTag and PartDescriptionTagType here.
 */
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;
using RallaRex.Interfaces;
using RallaRex.Polling.Interfaces;
using RallaRex.Polling.Interfaces.Models;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using System;
using ReactiveUI;
using System.ComponentModel.DataAnnotations;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class GetLotValueViewModel : BaseViewModel<GetLotValueEntity>
    {
        #region Fields

        /// <summary>
        /// The field is a byte, so its type alone limits the index to 0 through 255.
        /// </summary>
        private byte _arrayIndex;
        private bool _globalScopeTag;
        private string _baseTag;
        private string _partNumberTag;
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _partNumberTagType;
        private string _partDescriptionTag;
        private AutomatedSolutions.Win.Comm.AB.Logix.TagType _partDescriptionTagType;

        #endregion Fields

        #region Constructors

        public GetLotValueViewModel(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            GetLotValueEntity entity,
            bool generateNewIdentifier)
            : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            // Each value is set through its property, so a value that differs from the field's
            // default raises a change notification during construction.
            ArrayIndex = entity.ArrayIndex;
            GlobalScopeTag = entity.GlobalScopeTag;
            BaseTag = entity.BaseTag;
            PartNumberTag = entity.PartNumberTag;
            PartNumberTagType = entity.PartNumberTagType;
            PartDescriptionTag = entity.PartDescTag;
            PartDescriptionTagType = entity.PartDescTagType;
        }

        #endregion Constructors

        #region Properties: Public

        /// <summary>
        /// Array Index is the only setting grouped under Inputs; the tag settings below are grouped
        /// under Outputs.
        /// </summary>
        [Display(Name = "Array Index", GroupName = "Inputs")]
        public byte ArrayIndex
        {
            get => _arrayIndex;
            set => this.RaiseAndSetIfChanged(ref _arrayIndex, value);
        }

        [Display(Name = "Global Scope Tag", GroupName = "Outputs")]
        public bool GlobalScopeTag
        {
            get => _globalScopeTag;
            set => this.RaiseAndSetIfChanged(ref _globalScopeTag, value);
        }

        /// <summary>
        /// The base tag is kept as free text, and nothing here checks its form.
        /// </summary>
        [Display(Name = "Base Tag", GroupName = "Outputs")]
        public string BaseTag
        {
            get => _baseTag;
            set => this.RaiseAndSetIfChanged(ref _baseTag, value);
        }

        [Display(Name = "Part Number Tag", GroupName = "Outputs")]
        public string PartNumberTag
        {
            get => _partNumberTag;
            set => this.RaiseAndSetIfChanged(ref _partNumberTag, value);
        }

        /// <summary>
        /// TagType is the enum from the AutomatedSolutions Logix library, and it is used the same
        /// way for both tag types in this class.
        /// </summary>
        [Display(Name = "Part Number Tag Type", GroupName = "Outputs")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType PartNumberTagType
        {
            get => _partNumberTagType;
            set => this.RaiseAndSetIfChanged(ref _partNumberTagType, value);
        }

        [Display(Name = "Part Description Tag", GroupName = "Outputs")]
        public string PartDescriptionTag
        {
            get => _partDescriptionTag;
            set => this.RaiseAndSetIfChanged(ref _partDescriptionTag, value);
        }

        [Display(Name = "Part Description Tag Type", GroupName = "Outputs")]
        public AutomatedSolutions.Win.Comm.AB.Logix.TagType PartDescriptionTagType
        {
            get => _partDescriptionTagType;
            set => this.RaiseAndSetIfChanged(ref _partDescriptionTagType, value);
        }

        #endregion Properties: Public

        #region Methods

        /// <summary>
        /// Each property maps one to one onto the new entity, and the two description values go
        /// back under the entity's shorter PartDesc names.
        /// </summary>
        protected override GetLotValueEntity InitializeModel()
        {
            var model = new GetLotValueEntity()
            {
                ArrayIndex = ArrayIndex,
                GlobalScopeTag = GlobalScopeTag,
                BaseTag = BaseTag,
                PartNumberTag = PartNumberTag,
                PartNumberTagType = PartNumberTagType,
                PartDescTag = PartDescriptionTag,
                PartDescTagType = PartDescriptionTagType
            };

            return model;
        }

        #endregion Methods
    }
}
