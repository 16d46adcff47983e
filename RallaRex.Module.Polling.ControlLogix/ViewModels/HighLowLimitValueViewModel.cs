/*
 * Edits and saves a high/low limit value step. The constructor copies a characteristic name, a
 * global-scope flag, a base tag and three tag/type pairs from a HighLowLimitValueEntity into
 * change-notifying properties. The pairs are high limit, low limit and max cycles. InitializeModel
 * copies all of them back into a new entity. Saving requires an area id and inserts a default
 * numeric characteristic. It takes the key that insert reports back, then inserts a default
 * high/low limit record that ties the area to the new characteristic.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.Threading.Tasks;
using AutomatedSolutions.Win.Comm.AB.Logix;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.Interfaces.Model.Process;
using RallaRex.Module.Polling.ControlLogix.UserControl;
using RallaRex.Polling.ControlLogix.Infrastructure.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;
using Telerik.Windows.Controls.Data.PropertyGrid;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels {

    public class HighLowLimitValueViewModel : BaseViewModel<HighLowLimitValueEntity> {
        /// <summary>
        /// Saving uses these two stores in a fixed order: first the characteristic, then the limit
        /// record that refers to its key.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        private readonly ISimpleSaveDataAccess<HighLowLimitMinimal> _highLowLimitDataAccess;

        private string _stdCharName;
        private bool _globalScopeTag;
        private string _baseTag;
        /// <summary>
        /// Each tag name is stored next to its own TagType, so the high, low and max-cycles tags
        /// can each have a different type.
        /// </summary>
        private string _highLimitTag;
        private TagType _highLimitTagType;
        private string _lowLimitTag;
        private TagType _lowLimitTagType;
        private string _maxCyclesTag;
        private TagType _maxCyclesTagType;

        public HighLowLimitValueViewModel(ICopyPasteService copyPasteService,
                                          IPollingViewService workflowService,
                                          ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess,
                                          ISimpleSaveDataAccess<HighLowLimitMinimal> highLowLimitDataAccess,
                                          HighLowLimitValueEntity entity,
                                          bool generateNewIdentifier) : base(entity,
            copyPasteService,
            workflowService,
            generateNewIdentifier) {
            // Null dependencies are rejected here, at construction, rather than during a save.
            _numericStdCharDataAccess = numericStdCharDataAccess ??
                                        throw new ArgumentNullException(nameof(numericStdCharDataAccess));
            _highLowLimitDataAccess = highLowLimitDataAccess ??
                                      throw new ArgumentNullException(nameof(highLowLimitDataAccess));
            // Values go through the setters, so any that differs from the field default raises a
            // change notification.
            StdCharName           = entity.StdCharName;
            GlobalScopeTag        = entity.GlobalScopeTag;
            BaseTag               = entity.BaseTag;
            HighLimitTag          = entity.HighLimitTag;
            HighLimitTagType      = entity.HighLimitTagType;
            LowLimitTag           = entity.LowLimitTag;
            LowLimitTagType       = entity.LowLimitTagType;
            MaxCyclesTag          = entity.MaxCyclesTag;
            MaxCyclesTagType      = entity.MaxCyclesTagType;
        }

        /// <summary>
        /// Unlike the defining value step, this name is edited with NumericStdCharEditor, bound
        /// through its SelectedItem property.
        /// </summary>
        [Display(Name = "Characteristic Name" , GroupName = "Input" ), Editor( typeof ( NumericStdCharEditor ), nameof ( NumericStdCharEditor.SelectedItem ) )]
        public string StdCharName {
            get => _stdCharName;
            set => this.RaiseAndSetIfChanged( ref _stdCharName , value );
        }

        [Display(Name = "Global Scope Tag" , GroupName = "Output" )]
        public bool GlobalScopeTag {
            get => _globalScopeTag;
            set => this.RaiseAndSetIfChanged( ref _globalScopeTag , value );
        }

        [Display(Name = "Base Tag" , GroupName = "Output" )]
        public string BaseTag {
            get => _baseTag;
            set => this.RaiseAndSetIfChanged( ref _baseTag , value );
        }

        [Display(Name = "High Limit Tag" , GroupName = "Output" )]
        public string HighLimitTag {
            get => _highLimitTag;
            set => this.RaiseAndSetIfChanged( ref _highLimitTag , value );
        }

        [Display(Name = "High Limit Tag Type" , GroupName = "Output" )]
        public TagType HighLimitTagType {
            get => _highLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _highLimitTagType, value);
        }

        [Display(Name = "Low Limit Tag" , GroupName = "Output" )]
        public string LowLimitTag {
            get => _lowLimitTag;
            set => this.RaiseAndSetIfChanged( ref _lowLimitTag , value );
        }

        [Display(Name = "Low Limit Tag Type" , GroupName = "Output" )]
        public TagType LowLimitTagType {
            get => _lowLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _lowLimitTagType, value);
        }

        [Display(Name = "Max Cycles Tag" , GroupName = "Output" )]
        public string MaxCyclesTag {
            get => _maxCyclesTag;
            set => this.RaiseAndSetIfChanged( ref _maxCyclesTag , value );
        }

        [Display(Name = "Max Cycles Tag Type" , GroupName = "Output" )]
        public TagType MaxCyclesTagType {
            get => _maxCyclesTagType;
            set => this.RaiseAndSetIfChanged(ref _maxCyclesTagType, value);
        }

        /// <summary>
        /// AreaId is optional in the override's signature but required here. Without it the method
        /// throws before anything is inserted.
        /// </summary>
        protected override async Task Saving ( short? areaId = null ) {
            if ( !areaId.HasValue )
                throw new ArgumentNullException ( nameof ( areaId ) );
            // The characteristic always goes to the numeric store and is not flagged as defining.
            // None of the three tag types is consulted when saving.
            var stdChar = NumericStdChar.Default ( StdCharName );
            // The callback stores the generated key on stdChar, and HighLowLimitMinimal.Default
            // reads it below.
            // This await must come before the limit record is built, or the record would pick up
            // the key before the callback has set it.
            await _numericStdCharDataAccess.InsertAsync<short> ( stdChar , s => stdChar.StdCharId = s , false );
            // AreaId.Value cannot throw here because the null case already left the method. If the
            // first insert throws, the await rethrows and this record is never built.
            var highLowLimit =
                HighLowLimitMinimal.Default ( areaId.Value , stdChar.StdCharId );
            // The empty callback ignores whatever the second insert reports back. An exception
            // from it propagates through the returned task.
            await _highLowLimitDataAccess.InsertAsync<object> ( highLowLimit , d => { } , false );
        }

        /// <summary>
        /// Copies all nine current property values into a new entity, mirroring the constructor
        /// field for field, so grid edits are what reach the model.
        /// </summary>
        protected override HighLowLimitValueEntity InitializeModel()
            => new HighLowLimitValueEntity {
                StdCharName = StdCharName,
                GlobalScopeTag = GlobalScopeTag,
                BaseTag = BaseTag,
                HighLimitTag = HighLimitTag,
                HighLimitTagType = HighLimitTagType,
                LowLimitTag = LowLimitTag,
                LowLimitTagType = LowLimitTagType,
                MaxCyclesTag = MaxCyclesTag,
                MaxCyclesTagType = MaxCyclesTagType
            };
    }
}
