/*
 * Holds an editable copy of a GetLotEntity's 22 settings. The constructor copies each entity value
 * into a matching change-notifying property, and InitializeModel turns the current property values
 * back into a new GetLotEntity. The Display attributes give each property a label and one of three
 * group names: Common, Inputs or Outputs. The constructor, the property list and the
 * InitializeModel initializer name the same 22 settings and must be changed together. A setting
 * added to only one of them is either never loaded from the entity or never written back.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;
using AbTagType = AutomatedSolutions.Win.Comm.AB.Logix.TagType;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    /// <summary>
    /// Passes the view-wrapping factories on to BaseParentViewModel unchanged. All this class adds
    /// is the flat set of tag settings and their copy to and from GetLotEntity.
    /// </summary>
    public class GetLotViewModel : BaseParentViewModel<GetLotEntity>
    {
        /// <summary>
        /// The base constructor runs first with the same entity, and then the body reads every
        /// setting from entity, so entity must be non-null by then. generateNewIdentifier is
        /// handled only by the base.
        /// </summary>
        public GetLotViewModel(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            IReadOnlyList<IViewWrappingFactory> factories,
            GetLotEntity entity,
            bool generateNewIdentifier)
            : base(copyPasteService, workflowService, factories, entity, generateNewIdentifier)
        {
            // Values are assigned through the property setters, so each one goes through
            // RaiseAndSetIfChanged. A value equal to the field's default (false, 0 or null) raises
            // no notification: an entity Frequency of 0 leaves _frequency at 0 silently, while 500
            // raises PropertyChanged for Frequency.
            PushTransaction = entity.PushTransaction;
            Frequency = entity.Frequency;
            TriggerBaseTag = entity.TriggerBaseTag;
            TriggerTag = entity.TriggerTag;
            TriggerTagType = entity.TriggerTagType;
            // Each setter writes only its own field, so the order of these assignments has no
            // effect on the result.
            GlobalTriggerTag = entity.GlobalTriggerTag;
            AreaNameTag = entity.AreaNameTag;
            AreaNameTagType = entity.AreaNameTagType;
            PartNumberTag = entity.PartNumberTag;
            PartNumberTagType = entity.PartNumberTagType;
            ResponseBaseTag = entity.ResponseBaseTag;
            ResponseTag = entity.ResponseTag;
            ResponseTagType = entity.ResponseTagType;
            GlobalResponseTag = entity.GlobalResponseTag;
            CurrentPartNumberTag = entity.CurrentPartNumberTag;
            CurrentPartNumberTagType = entity.CurrentPartNumberTagType;
            CurrentPartDescTag = entity.CurrentPartDescTag;
            CurrentPartDescTagType = entity.CurrentPartDescTagType;
            OkToBuildTag = entity.OkToBuildTag;
            OkToBuildTagType = entity.OkToBuildTagType;
            NokToBuildTag = entity.NokToBuildTag;
            NokToBuildTagType = entity.NokToBuildTagType;
        }

        /// <summary>
        /// Every property below follows the same pattern. The getter returns the backing field, and
        /// the setter calls RaiseAndSetIfChanged, which writes the field and raises PropertyChanged
        /// only when the new value differs, so reassigning an equal value is silent.
        /// </summary>
        [Display(Name = "Push Transaction", GroupName = "Common")]
        public bool PushTransaction
        {
            get => _pushTransaction;
            set => this.RaiseAndSetIfChanged(ref _pushTransaction, value);
        }
        private bool _pushTransaction;

        /// <summary>
        /// There is no range check here, so zero or a negative polling rate passes straight into
        /// the entity.
        /// </summary>
        [Display(Name = "Polling Rate", GroupName = "Common")]
        public int Frequency
        {
            get => _frequency;
            set => this.RaiseAndSetIfChanged(ref _frequency, value);
        }
        private int _frequency;

        /// <summary>
        /// The trigger is described by four separate settings: base tag, tag, global scope flag and
        /// tag type. This class neither combines nor validates them, so any of the strings can be
        /// null or empty.
        /// </summary>
        [Display(Name = "Trigger Base Tag", GroupName = "Inputs")]
        public string TriggerBaseTag
        {
            get => _triggerBaseTag;
            set => this.RaiseAndSetIfChanged(ref _triggerBaseTag, value);
        }
        private string _triggerBaseTag;

        [Display(Name = "Trigger Tag", GroupName = "Inputs")]
        public string TriggerTag
        {
            get => _triggerTag;
            set => this.RaiseAndSetIfChanged(ref _triggerTag, value);
        }
        private string _triggerTag;
        
        /// <summary>
        /// No Display attribute here sets an Order, so the attributes supply only a label and a
        /// group.
        /// </summary>
        [Display(Name = "Global Scope Trigger Tag", GroupName = "Inputs")]
        public bool GlobalTriggerTag
        {
            get => _globalTriggerTag;
            set => this.RaiseAndSetIfChanged(ref _globalTriggerTag, value);
        }
        private bool _globalTriggerTag;

        [Display(Name = "Trigger Tag Type", GroupName = "Inputs")]
        public AbTagType TriggerTagType
        {
            get => _triggerTagType;
            set => this.RaiseAndSetIfChanged(ref _triggerTagType, value);
        }
        private AbTagType _triggerTagType;

        /// <summary>
        /// Area name and part number are input tags with a type each. Unlike the trigger and the
        /// response, they have no base tag and no global flag.
        /// </summary>
        [Display(Name = "Area Name Tag", GroupName = "Inputs")]
        public string AreaNameTag
        {
            get => _areaNameTag;
            set => this.RaiseAndSetIfChanged(ref _areaNameTag, value);
        }
        private string _areaNameTag;
        

        [Display(Name = "Area Name Tag Type", GroupName = "Inputs")]
        public AbTagType AreaNameTagType
        {
            get => _areaNameTagType;
            set => this.RaiseAndSetIfChanged(ref _areaNameTagType, value);
        }
        private AbTagType _areaNameTagType;
        
        [Display(Name = "Part Number Tag", GroupName = "Inputs")]
        public string PartNumberTag
        {
            get => _partNumberTag;
            set => this.RaiseAndSetIfChanged(ref _partNumberTag, value);
        }
        private string _partNumberTag;

        [Display(Name = "Part Number Tag Type", GroupName = "Inputs")]
        public AbTagType PartNumberTagType
        {
            get => _partNumberTagType;
            set => this.RaiseAndSetIfChanged(ref _partNumberTagType, value);
        }
        private AbTagType _partNumberTagType;

        /// <summary>
        /// The Outputs group mirrors the trigger settings for the response: a base tag, a tag, a
        /// global scope flag and a type.
        /// </summary>
        [Display(Name = "Response Base Tag", GroupName = "Outputs")]
        public string ResponseBaseTag
        {
            get => _responseBaseTag;
            set => this.RaiseAndSetIfChanged(ref _responseBaseTag, value);
        }
        private string _responseBaseTag;

        [Display(Name = "Response Tag", GroupName = "Outputs")]
        public string ResponseTag
        {
            get => _responseTag;
            set => this.RaiseAndSetIfChanged(ref _responseTag, value);
        }
        private string _responseTag;
        
        [Display(Name = "Global Scope Response Tag", GroupName = "Outputs")]
        public bool GlobalResponseTag
        {
            get => _globalResponseTag;
            set => this.RaiseAndSetIfChanged(ref _globalResponseTag, value);
        }
        private bool _globalResponseTag;

        [Display(Name = "Response Tag Type", GroupName = "Outputs")]
        public AbTagType ResponseTagType
        {
            get => _responseTagType;
            set => this.RaiseAndSetIfChanged(ref _responseTagType, value);
        }
        private AbTagType _responseTagType;

        /// <summary>
        /// The OK and NOK to build tags are declared before the current-part tags, while the
        /// constructor and InitializeModel handle the current-part tags first. The order of
        /// assignment does not change the values copied.
        /// </summary>
        [Display(Name = "OK to Build Tag", GroupName = "Outputs")]
        public string OkToBuildTag
        {
            get => _okToBuildTag;
            set => this.RaiseAndSetIfChanged(ref _okToBuildTag, value);
        }
        private string _okToBuildTag;
        
        [Display(Name = "OK to Build Tag Type", GroupName = "Outputs")]
        public AbTagType OkToBuildTagType
        {
            get => _okToBuildTagType;
            set => this.RaiseAndSetIfChanged(ref _okToBuildTagType, value);
        }
        private AbTagType _okToBuildTagType;

        [Display(Name = "NOK to Build Tag", GroupName = "Outputs")]
        public string NokToBuildTag
        {
            get => _nokToBuildTag;
            set => this.RaiseAndSetIfChanged(ref _nokToBuildTag, value);
        }
        private string _nokToBuildTag;
        
        [Display(Name = "NOK to Build Tag Type", GroupName = "Outputs")]
        public AbTagType NokToBuildTagType
        {
            get => _nokToBuildTagType;
            set => this.RaiseAndSetIfChanged(ref _nokToBuildTagType, value);
        }
        private AbTagType _nokToBuildTagType;
        
        /// <summary>
        /// The current part number and description tags each have a name and a type only, like the
        /// input part number tag.
        /// </summary>
        [Display(Name = "Current Part Number Tag", GroupName = "Outputs")]
        public string CurrentPartNumberTag
        {
            get => _currentPartNumberTag;
            set => this.RaiseAndSetIfChanged(ref _currentPartNumberTag, value);
        }
        private string _currentPartNumberTag;

        [Display(Name = "Current Part Number Tag Type", GroupName = "Outputs")]
        public AbTagType CurrentPartNumberTagType
        {
            get => _currentPartNumberTagType;
            set => this.RaiseAndSetIfChanged(ref _currentPartNumberTagType, value);
        }
        private AbTagType _currentPartNumberTagType;
        
        [Display(Name = "Current Part Description Tag", GroupName = "Outputs")]
        public string CurrentPartDescTag
        {
            get => _currentPartDescTag;
            set => this.RaiseAndSetIfChanged(ref _currentPartDescTag, value);
        }
        private string _currentPartDescTag;

        [Display(Name = "Current Part Description Tag Type", GroupName = "Outputs")]
        public AbTagType CurrentPartDescTagType
        {
            get => _currentPartDescTagType;
            set => this.RaiseAndSetIfChanged(ref _currentPartDescTagType, value);
        }
        private AbTagType _currentPartDescTagType;
        
        /// <summary>
        /// Builds a new GetLotEntity from the current property values instead of updating the
        /// entity passed to the constructor. For example, if the entity arrived with Frequency 1000
        /// and the property was edited to 250, the returned entity carries 250, and this method
        /// leaves the constructor's entity at 1000.
        /// </summary>
        protected override GetLotEntity InitializeModel()
        {
            return new GetLotEntity
            {
                PushTransaction = PushTransaction,
                Frequency = Frequency,
                TriggerBaseTag = TriggerBaseTag,
                TriggerTag = TriggerTag,
                TriggerTagType = TriggerTagType,
                GlobalTriggerTag = GlobalTriggerTag,
                AreaNameTag = AreaNameTag,
                AreaNameTagType = AreaNameTagType,
                PartNumberTag = PartNumberTag,
                PartNumberTagType = PartNumberTagType,
                ResponseBaseTag = ResponseBaseTag,
                ResponseTag = ResponseTag,
                ResponseTagType = ResponseTagType,
                GlobalResponseTag = GlobalResponseTag,
                CurrentPartNumberTag = CurrentPartNumberTag,
                CurrentPartNumberTagType = CurrentPartNumberTagType,
                CurrentPartDescTag = CurrentPartDescTag,
                CurrentPartDescTagType = CurrentPartDescTagType,
                OkToBuildTag = OkToBuildTag,
                OkToBuildTagType = OkToBuildTagType,
                NokToBuildTag = NokToBuildTag,
                NokToBuildTagType = NokToBuildTagType,
            };
        }
    }
}
