/*
 * Edits and saves a target/tolerance limit value step. The constructor copies a characteristic
 * name, a base tag, a global-scope flag and three tag/type pairs from a
 * TargetToleranceLimitValueEntity into change-notifying properties. The pairs are target limit,
 * tolerance limit and max cycles. InitializeModel copies the same nine values back into a new
 * entity. Saving needs an area id. It first inserts a default numeric characteristic and receives
 * its generated key. It then inserts a default target/tolerance limit record linking that area to
 * the key.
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
    public class TargetToleranceLimitValueViewModel : BaseViewModel<TargetToleranceLimitValueEntity> {
        /// <summary>
        /// The characteristic store is written first and the target/tolerance store second, because
        /// the second record needs the key produced by the first.
        /// </summary>
        private readonly ISimpleSaveDataAccess<NumericStdChar> _numericStdCharDataAccess;
        private readonly ISimpleSaveDataAccess<TargetToleranceLimitMinimal> _targetToleranceDataAccess;

        private string _stdCharName;
        private bool _globalScopeTag;
        private string _baseTag;
        /// <summary>
        /// Each tag name is paired with its own TagType, so the target, tolerance and max-cycles
        /// tags can differ in type.
        /// </summary>
        private string _targetLimitTag;
        private TagType _targetLimitTagType;
        private string _toleranceLimitTag;
        private TagType _toleranceLimitTagType;
        private string _maxCyclesTag;
        private TagType _maxCyclesTagType;

        public TargetToleranceLimitValueViewModel(ICopyPasteService copyPasteService,
                                                  IPollingViewService workflowService,
                                                  ISimpleSaveDataAccess<NumericStdChar> numericStdCharDataAccess,
                                                  ISimpleSaveDataAccess<TargetToleranceLimitMinimal>
                                                      targetToleranceDataAccess,
                                                  TargetToleranceLimitValueEntity entity,
                                                  bool generateNewIdentifier) : base(entity, copyPasteService,
            workflowService,
            generateNewIdentifier) {
            // Null dependencies fail at construction rather than at save time. The entity is read
            // below without a null check.
            _numericStdCharDataAccess = numericStdCharDataAccess ??
                                        throw new ArgumentNullException(nameof(numericStdCharDataAccess));
            _targetToleranceDataAccess = targetToleranceDataAccess ??
                                         throw new ArgumentNullException(nameof(targetToleranceDataAccess));
            // Values are assigned through the setters so RaiseAndSetIfChanged runs. The order of
            // these assignments has no effect, since each property is independent.
            StdCharName               = entity.StdCharName;
            BaseTag                   = entity.BaseTag;
            GlobalScopeTag            = entity.GlobalScopeTag;
            TargetLimitTag            = entity.TargetLimitTag;
            TargetLimitTagType        = entity.TargetLimitTagType;
            ToleranceLimitTag         = entity.ToleranceLimitTag;
            ToleranceLimitTagType     = entity.ToleranceLimitTagType;
            MaxCyclesTag              = entity.MaxCyclesTag;
            MaxCyclesTagType          = entity.MaxCyclesTagType;
        }

        /// <summary>
        /// The property grid edits the characteristic name with NumericStdCharEditor, bound through
        /// its SelectedItem property.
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

        [Display(Name = "Target Limit Tag" , GroupName = "Output" )]
        public string TargetLimitTag {
            get => _targetLimitTag;
            set => this.RaiseAndSetIfChanged( ref _targetLimitTag , value );
        }

        [Display(Name = "Target Limit Tag Type" , GroupName = "Output" )]
        public TagType TargetLimitTagType {
            get => _targetLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _targetLimitTagType, value);
        }

        [Display(Name = "Tolerance Limit Tag" , GroupName = "Output" )]
        public string ToleranceLimitTag {
            get => _toleranceLimitTag;
            set => this.RaiseAndSetIfChanged( ref _toleranceLimitTag , value );
        }

        [Display(Name = "Tolerance Limit Tag Type" , GroupName = "Output" )]
        public TagType ToleranceLimitTagType {
            get => _toleranceLimitTagType;
            set => this.RaiseAndSetIfChanged(ref _toleranceLimitTagType, value);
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
        /// Although areaId defaults to null in the signature, a null value throws here before any
        /// insert runs, so nothing is written.
        /// </summary>
        protected override async Task Saving ( short? areaId = null ) {
            if ( !areaId.HasValue )
                throw new ArgumentNullException ( nameof ( areaId ) );
            // The characteristic always goes to the numeric store regardless of the three tag
            // types, and unlike the defining value step it is not marked as defining.
            var stdChar = NumericStdChar.Default ( StdCharName );
            // The insert's callback writes the new key back into stdChar.StdCharId, and the limit
            // record below reads that key.
            // The insert must finish before the limit record is built; otherwise it would take
            // StdCharId before the callback has set it.
            await _numericStdCharDataAccess.InsertAsync<short> ( stdChar , s => stdChar.StdCharId = s , false );
            // AreaId.Value is read only after the null check above, so it cannot throw. If the
            // first insert threw, the await rethrew and this record is never built.
            var targetTolerance =
                TargetToleranceLimitMinimal.Default ( areaId.Value , stdChar.StdCharId );
            // The callback is empty, so anything this insert reports back is ignored. An exception
            // here propagates through the returned task after the characteristic insert has
            // completed.
            await _targetToleranceDataAccess.InsertAsync<object> ( targetTolerance , d => { } , false );
        }

        /// <summary>
        /// Copies the nine current property values into a new entity, the reverse of the
        /// constructor, so edits made in the grid are what reach the model.
        /// </summary>
        protected override TargetToleranceLimitValueEntity InitializeModel()
            => new TargetToleranceLimitValueEntity {
                StdCharName = StdCharName,
                BaseTag = BaseTag,
                GlobalScopeTag = GlobalScopeTag,
                TargetLimitTag = TargetLimitTag,
                TargetLimitTagType = TargetLimitTagType,
                ToleranceLimitTag = ToleranceLimitTag,
                ToleranceLimitTagType = ToleranceLimitTagType,
                MaxCyclesTag = MaxCyclesTag,
                MaxCyclesTagType = MaxCyclesTagType
            };
    }
}
