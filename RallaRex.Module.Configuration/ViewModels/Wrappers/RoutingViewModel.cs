/*
 * Wraps a Routing record for editing. The constructor copies the record's keys, enforcement
 * settings and the part type's number, description and sync-master flag, with change notifications
 * switched off. After that, any property change sets IsDirty to true. GetModel builds a fresh
 * Routing from the keys and settings only. Synchronize copies the editable settings from another
 * RoutingViewModel, so one row can act as the source for others.
 */
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Enums;
using RallaRex.Database.Interfaces.Model;
using RallaRex.View.Interfaces;
using ReactiveUI;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reactive.Linq;

namespace RallaRex.Module.Configuration.ViewModels.Wrappers
{
    public class RoutingViewModel : ReactiveObject, IModelWrapper<Routing>, ISynchronize
    {
        private short _areaId;
        private short _partTypeFamilyId;
        private short _partTypeId;
        private short _routeId;

        private string _partNumber;
        private string _partTypeDesc;

        /// <summary>
        /// The enforcement settings below are the fields that both GetModel and Synchronize carry.
        /// </summary>
        private RoutingEnforcement _routeEnforcement;

        /// <summary>
        /// A byte, so a value from 0 to 255.
        /// </summary>
        private byte _maxReworkAttempts;

        private decimal _cycleCooldownTime;
        private decimal _prevOperationCureTime;

        private bool _enforceAlreadyCompleted;
        private bool _enforceRejectedByOperation;
        private bool _enforcePreviouslyRejected;
        private bool _enforceMaxReworkAttempts;
        private bool _enforceCycleCooldownTime;
        private bool _enforcePrevOperationCureTime;

        /// <summary>
        /// Loaded from the routing's PartType. GetModel does not write it back.
        /// </summary>
        private bool _isSyncMaster;
        /// <summary>
        /// Nothing in this class assigns it, so it stays false unless set from outside.
        /// </summary>
        private bool _isReadOnly;

        /// <summary>
        /// Backs IsDirty. It is fed by the Changed stream set up at the end of the constructor.
        /// </summary>
        private readonly ObservableAsPropertyHelper<bool> _isDirtyPropertyHelper;

        public RoutingViewModel(Routing routing)
        {
            // routing.PartType is also dereferenced below, so it must be non-null as well.
            if (routing is null)
                throw new ArgumentNullException(nameof(routing));

            // With notifications suppressed, these initial assignments do not reach Changed, so
            // loading a record does not count as an edit.
            using (SuppressChangeNotifications())
            {
                AreaId = routing.AreaId;
                PartTypeFamilyId = routing.PartTypeFamilyId;
                PartTypeId = routing.PartTypeId;
                RouteId = routing.RouteId;

                // Part number and description come from the nested part type, not from the routing
                // itself.
                PartNumber = routing.PartType.PartNumber;
                PartTypeDesc = routing.PartType.PartDesc;

                RouteEnforcement = routing.RouteEnforcement;

                MaxReworkAttempts = routing.MaxReworkAttempts;

                CycleCooldownTime = routing.CycleCooldownTime;
                PrevOperationCureTime = routing.PrevOperationCureTime;

                EnforceAlreadyCompleted = routing.EnforceAlreadyCompleted;
                EnforceRejectedByOperation = routing.EnforceRejectedByOperation;
                EnforcePreviouslyRejected = routing.EnforcePreviouslyRejected;
                EnforceMaxReworkAttempts = routing.EnforceMaxReworkAttempts;
                EnforceCycleCooldownTime = routing.EnforceCycleCooldownTime;
                EnforcePrevOperationCureTime = routing.EnforcePrevOperationCureTime;

                // Also read from the part type. This is the only place it is loaded.
                IsSyncMaster = routing.PartType.IsSyncMaster;
            }

            // IsDirty starts false and turns true on a later change; nothing here sets it back to
            // false. Skip(1) drops the IsDirty notification that ToProperty raises for the initial
            // value, so the first edit marks the model dirty.
            Changed.Skip(1)
                .Select(x => true)
                .ToProperty(this, model => model.IsDirty, out _isDirtyPropertyHelper);
        }

        [Display(Name = "Area Identifier")]
        [Browsable(false)]
        [ReadOnly(true)]
        public short AreaId
        {
            get => _areaId;
            // Every setter uses RaiseAndSetIfChanged. Assigning the value a property already holds
            // raises nothing and does not mark the model dirty.
            set => this.RaiseAndSetIfChanged(ref _areaId, value);
        }

        [Display(Name = "Part Type Family Identifier")]
        [Browsable(false)]
        [ReadOnly(true)]
        public short PartTypeFamilyId
        {
            get => _partTypeFamilyId;
            set => this.RaiseAndSetIfChanged(ref _partTypeFamilyId, value);
        }

        [Display(Name = "Part Type Identifier")]
        [Browsable(false)]
        [ReadOnly(true)]
        public short PartTypeId
        {
            get => _partTypeId;
            set => this.RaiseAndSetIfChanged(ref _partTypeId, value);
        }

        [Display(Name = "Part Type Identifier")]
        [Browsable(false)]
        [ReadOnly(true)]
        public short RouteId
        {
            get => _routeId;
            set => this.RaiseAndSetIfChanged(ref _routeId, value);
        }

        [Display(Name = "Part Number")]
        [ReadOnly(true)]
        public string PartNumber
        {
            get => _partNumber;
            set => this.RaiseAndSetIfChanged(ref _partNumber, value);
        }

        [Display(Name = "Part Description")]
        [ReadOnly(true)]
        public string PartTypeDesc
        {
            get => _partTypeDesc;
            set => this.RaiseAndSetIfChanged(ref _partTypeDesc, value);
        }

        [Display(Name = "Routing Enforcement")]
        public RoutingEnforcement RouteEnforcement
        {
            get => _routeEnforcement;
            set => this.RaiseAndSetIfChanged(ref _routeEnforcement, value);
        }

        [Display(Name = "Max Rework Attempts")]
        public byte MaxReworkAttempts
        {
            get => _maxReworkAttempts;
            set => this.RaiseAndSetIfChanged(ref _maxReworkAttempts, value);
        }

        [Display(Name = "Cycle Cooldowntime")]
        public decimal CycleCooldownTime
        {
            get => _cycleCooldownTime;
            set => this.RaiseAndSetIfChanged(ref _cycleCooldownTime, value);
        }

        [Display(Name = "Previous Operation Cure Time")]
        public decimal PrevOperationCureTime
        {
            get => _prevOperationCureTime;
            set => this.RaiseAndSetIfChanged(ref _prevOperationCureTime, value);
        }


        [Display(Name = "Enforce Already Completed")]
        public bool EnforceAlreadyCompleted
        {
            get => _enforceAlreadyCompleted;
            set => this.RaiseAndSetIfChanged(ref _enforceAlreadyCompleted, value);
        }

        [Display(Name = "Enforce Rejected by Operation")]
        public bool EnforceRejectedByOperation
        {
            get => _enforceRejectedByOperation;
            set => this.RaiseAndSetIfChanged(ref _enforceRejectedByOperation, value);
        }

        [Display(Name = "Enforce Rejected by Previous Operation")]
        public bool EnforcePreviouslyRejected
        {
            get => _enforcePreviouslyRejected;
            set => this.RaiseAndSetIfChanged(ref _enforcePreviouslyRejected, value);
        }

        [Display(Name = "Enforce Max Rework Attempts")]
        public bool EnforceMaxReworkAttempts
        {
            get => _enforceMaxReworkAttempts;
            set => this.RaiseAndSetIfChanged(ref _enforceMaxReworkAttempts, value);
        }

        [Display(Name = "Enforce Cycle Cooldown Time")]
        public bool EnforceCycleCooldownTime
        {
            get => _enforceCycleCooldownTime;
            set => this.RaiseAndSetIfChanged(ref _enforceCycleCooldownTime, value);
        }

        [Display(Name = "Enforce Previous Operation Cure Time")]
        public bool EnforcePrevOperationCureTime
        {
            get => _enforcePrevOperationCureTime;
            set => this.RaiseAndSetIfChanged(ref _enforcePrevOperationCureTime, value);
        }

        /// <summary>
        /// Returns a new object on each call. PartNumber, PartTypeDesc, IsSyncMaster, IsReadOnly
        /// and IsDirty are not carried into it.
        /// </summary>
        public Routing GetModel()
        {
            return new Routing
            {
                AreaId = AreaId,
                PartTypeFamilyId = PartTypeFamilyId,
                PartTypeId = PartTypeId,
                RouteId = RouteId,

                RouteEnforcement = RouteEnforcement,

                MaxReworkAttempts = MaxReworkAttempts,

                CycleCooldownTime = CycleCooldownTime,
                PrevOperationCureTime = PrevOperationCureTime,

                EnforceAlreadyCompleted = EnforceAlreadyCompleted,
                EnforceRejectedByOperation = EnforceRejectedByOperation,
                EnforcePreviouslyRejected = EnforcePreviouslyRejected,
                EnforceMaxReworkAttempts = EnforceMaxReworkAttempts,
                EnforceCycleCooldownTime = EnforceCycleCooldownTime,
                EnforcePrevOperationCureTime = EnforcePrevOperationCureTime,
            };
        }
        
        /// <summary>
        /// Not shown in the grid. It is exposed for whichever code decides which row is the
        /// synchronization source.
        /// </summary>
        [Browsable(false)]
        public bool IsSyncMaster
        {
            get => _isSyncMaster;
            set => this.RaiseAndSetIfChanged(ref _isSyncMaster, value);
        }

        [Browsable(false)]
        public bool IsReadOnly
        {
            get => _isReadOnly;
            set => this.RaiseAndSetIfChanged(ref _isReadOnly, value);
        }

        /// <summary>
        /// Reads the helper's latest value. It starts false and becomes true after the first change
        /// that gets past Skip(1).
        /// </summary>
        [Browsable(false)]
        public bool IsDirty => _isDirtyPropertyHelper.Value;

        /// <summary>
        /// Copies only the ten editable settings. Keys and part details stay as they are, and an
        /// argument that is not a RoutingViewModel is ignored without error. The values go through
        /// the property setters, so any value that differs raises change notifications and marks
        /// this instance dirty.
        /// </summary>
        public void Synchronize(object obj)
        {
            if (obj is RoutingViewModel viewModel)
            {
                // Example: if this row has MaxReworkAttempts 2 and the source has 3, the
                // assignment changes it to 3 and sets IsDirty. If both hold 3, nothing is raised.
                RouteEnforcement = viewModel.RouteEnforcement;

                MaxReworkAttempts = viewModel.MaxReworkAttempts;

                CycleCooldownTime = viewModel.CycleCooldownTime;
                PrevOperationCureTime = viewModel.PrevOperationCureTime;

                EnforceAlreadyCompleted = viewModel.EnforceAlreadyCompleted;
                EnforceRejectedByOperation = viewModel.EnforceRejectedByOperation;
                EnforcePreviouslyRejected = viewModel.EnforcePreviouslyRejected;
                EnforceMaxReworkAttempts = viewModel.EnforceMaxReworkAttempts;
                EnforceCycleCooldownTime = viewModel.EnforceCycleCooldownTime;
                // This is the last setting copied. AreaId, PartTypeFamilyId, PartTypeId and
                // RouteId are never overwritten by synchronization.
                EnforcePrevOperationCureTime = viewModel.EnforcePrevOperationCureTime;
            }
        }
    }
}
