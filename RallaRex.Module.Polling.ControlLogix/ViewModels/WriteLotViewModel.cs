/*
 * Holds an editable copy of a WriteLotEntity's 16 settings: polling options, input tags for
 * trigger, area name, lot number and part number, and a response output tag. The constructor
 * copies each entity value into a change-notifying property through its setter, and
 * InitializeModel builds a new WriteLotEntity from the current values, so this class reads the
 * incoming entity and never writes to it. Unlike GetLotViewModel, it derives from BaseViewModel
 * and takes no view-wrapping factories. The constructor, the property list and the initializer
 * name the same 16 settings and must be changed together.
 */
using System.ComponentModel.DataAnnotations;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;
using AbTagType = AutomatedSolutions.Win.Comm.AB.Logix.TagType;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels
{
    public class WriteLotViewModel : BaseViewModel<WriteLotEntity>
    {
        /// <summary>
        /// The base constructor takes the entity first and the services after it. The body then
        /// reads from entity directly, so entity must be non-null.
        /// </summary>
        public WriteLotViewModel(
            ICopyPasteService copyPasteService,
            IPollingViewService workflowService,
            WriteLotEntity entity,
            bool generateNewIdentifier) 
            : base(entity, copyPasteService, workflowService, generateNewIdentifier)
        {
            // Assigning through the setters runs RaiseAndSetIfChanged. A setting equal to its
            // field default raises nothing: PushTransaction false stays silent, while true raises
            // PropertyChanged for PushTransaction.
            PushTransaction = entity.PushTransaction;
            Frequency = entity.Frequency;
            GlobalTriggerTag = entity.GlobalTriggerTag;
            TriggerBaseTag = entity.TriggerBaseTag;
            TriggerTag = entity.TriggerTag;
            TriggerTagType = entity.TriggerTagType;
            AreaNameTag = entity.AreaNameTag;
            AreaNameTagType = entity.AreaNameTagType;
            LotNumberTag = entity.LotNumberTag;
            LotNumberTagType = entity.LotNumberTagType;
            PartNumberTag = entity.PartNumberTag;
            PartNumberTagType = entity.PartNumberTagType;
            GlobalResponseTag = entity.GlobalResponseTag;
            ResponseBaseTag = entity.ResponseBaseTag;
            ResponseTag = entity.ResponseTag;
            ResponseTagType = entity.ResponseTagType;
        }

        /// <summary>
        /// The Common group holds the two settings that are not tags.
        /// </summary>
        [Display(Name = "Push Transaction", GroupName = "Common")]
        public bool PushTransaction
        {
            get => _pushTransaction;
            set => this.RaiseAndSetIfChanged(ref _pushTransaction, value);
        }
        private bool _pushTransaction;

        /// <summary>
        /// There is no validation here, so any int, including zero or a negative value, is accepted
        /// as the polling rate.
        /// </summary>
        [Display(Name = "Polling Rate", GroupName = "Common")]
        public int Frequency
        {
            get => _frequency;
            set => this.RaiseAndSetIfChanged(ref _frequency, value);
        }
        private int _frequency;
        
        /// <summary>
        /// The global scope flag comes before the trigger base tag here, and in the constructor and
        /// the initializer too. Each setter writes only its own field, so the order has no effect
        /// on the values copied.
        /// </summary>
        [Display(Name = "Global Scope Trigger Tag", GroupName = "Inputs")]
        public bool GlobalTriggerTag
        {
            get => _globalTriggerTag;
            set => this.RaiseAndSetIfChanged(ref _globalTriggerTag, value);
        }
        private bool _globalTriggerTag;
        
        /// <summary>
        /// The trigger is identified by a base tag and a tag kept as separate strings. This class
        /// neither joins nor checks them, so either one can be null or empty.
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

        [Display(Name = "Trigger Tag Type", GroupName = "Inputs")]
        public AbTagType TriggerTagType
        {
            get => _triggerTagType;
            set => this.RaiseAndSetIfChanged(ref _triggerTagType, value);
        }
        private AbTagType _triggerTagType;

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

        /// <summary>
        /// The lot number tag and its type are the input this class has beyond GetLotViewModel's
        /// inputs. Like area name and part number, it has no base tag and no global flag.
        /// </summary>
        [Display(Name = "Lot Number Tag", GroupName = "Inputs")]
        public string LotNumberTag
        {
            get => _lotNumberTag;
            set => this.RaiseAndSetIfChanged(ref _lotNumberTag, value);
        }
        private string _lotNumberTag;

        [Display(Name = "Lot Number Tag Type", GroupName = "Inputs")]
        public AbTagType LotNumberTagType
        {
            get => _lotNumberTagType;
            set => this.RaiseAndSetIfChanged(ref _lotNumberTagType, value);
        }
        private AbTagType _lotNumberTagType;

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
        /// The Outputs group holds only the response's four settings. There are no OK/NOK or
        /// current-part outputs as in GetLotViewModel.
        /// </summary>
        [Display(Name = "Global Scope Response Tag", GroupName = "Outputs")]
        public bool GlobalResponseTag
        {
            get => _globalResponseTag;
            set => this.RaiseAndSetIfChanged(ref _globalResponseTag, value);
        }
        private bool _globalResponseTag;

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

        [Display(Name = "Response Tag Type", GroupName = "Outputs")]
        public AbTagType ResponseTagType
        {
            get => _responseTagType;
            set => this.RaiseAndSetIfChanged(ref _responseTagType, value);
        }
        private AbTagType _responseTagType;

        /// <summary>
        /// Returns a new entity instead of updating the constructor's one. For example, an entity
        /// loaded with ResponseTag "A" and edited to "B" yields a new entity with "B", and this
        /// method leaves the original at "A".
        /// </summary>
        protected override WriteLotEntity InitializeModel()
        {
            return new WriteLotEntity
            {
                PushTransaction = PushTransaction,
                Frequency = Frequency,
                GlobalTriggerTag = GlobalTriggerTag,
                TriggerBaseTag = TriggerBaseTag,
                TriggerTag = TriggerTag,
                TriggerTagType = TriggerTagType,
                AreaNameTag = AreaNameTag,
                AreaNameTagType = AreaNameTagType,
                LotNumberTag = LotNumberTag,
                LotNumberTagType = LotNumberTagType,
                PartNumberTag = PartNumberTag,
                PartNumberTagType = PartNumberTagType,
                GlobalResponseTag = GlobalResponseTag,
                ResponseBaseTag = ResponseBaseTag,
                ResponseTag = ResponseTag,
                ResponseTagType = ResponseTagType
            };
        }
    }
}
