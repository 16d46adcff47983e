/*
 * Wraps a TargetToleranceLimitMinimal row for editing through ReactiveUI, exposing a cycle count
 * plus target and tolerance values beside read-only identity and description columns. The
 * constructor fills every property from the row and its loaded Area, PartType, StdChar and Route
 * with notifications suppressed, then attaches dirty tracking to later changes. GetModel rebuilds
 * a detached model from ids and values only, and Synchronize pulls the three editable values from
 * a peer wrapper.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reactive.Linq;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.Interfaces.Model.Process;
using RallaRex.View.Interfaces;
using ReactiveUI;

namespace RallaRex.Module.Configuration.ViewModels.Wrappers
{
    public class TargetToleranceLimitViewModel : ReactiveObject, IModelWrapper<TargetToleranceLimitMinimal>, ISynchronize
    {
        /// <summary>
        /// Backing fields, each written only through its property's RaiseAndSetIfChanged setter.
        /// </summary>
        private short _areaId;
        private string _areaDesc;
        private short? _partTypeId;
        private string _partNumber;
        private string _partTypeDesc;
        private short _stdCharId;
        private string _stdCharDesc;
        private short? _routeId;
        private string _routeDesc;
        private byte _maxCycles;
        private double _targetLimit;
        private double _toleranceLimit;
        /// <summary>
        /// Set from the part type during loading; GetModel does not carry it back into the model.
        /// </summary>
        private bool _isSyncMaster;
        private bool _isReadOnly;
        /// <summary>
        /// Receives the IsDirty stream through ToProperty's out parameter, once, in the
        /// constructor.
        /// </summary>
        private readonly ObservableAsPropertyHelper<bool> _isDirtyPropertyHelper;

        /// <summary>
        /// Area, PartType, StdChar and Route must be loaded, or this throws.
        /// </summary>
        public TargetToleranceLimitViewModel(TargetToleranceLimitMinimal limit)
        {
            // Rejects null before the navigation properties are dereferenced below.
            if (limit == null)
            {
                throw new ArgumentNullException(nameof(limit));
            }

            // Suppressing notifications keeps these assignments from reaching bindings or the
            // Changed stream, so loading is not seen as an edit.
            using (SuppressChangeNotifications())
            {
                AreaId = limit.AreaId;
                // Descriptions come from related entities; only the matching ids go back through
                // GetModel.
                AreaDesc = limit.Area.AreaDesc;

                PartTypeId = limit.PartTypeId;
                PartNumber = limit.PartType.PartNumber;
                PartTypeDesc = limit.PartType.PartDesc;

                StdCharId = limit.StdCharId;
                StdCharDesc = limit.StdChar.StdCharDesc;

                RouteId = limit.RouteId;
                RouteDesc = limit.Route.RouteDesc;

                MaxCycles = limit.MaxCycles;
                TargetLimit = limit.TargetLimit;
                ToleranceLimit = limit.ToleranceLimit;

                IsSyncMaster = limit.PartType.IsSyncMaster;
            }

            // Skip(1) drops the IsDirty notification that ToProperty raises for the initial value;
            // every edit after loading latches IsDirty to true until the row is rebuilt.
            Changed.Skip(1).Select(_ => true).ToProperty(this, model => model.IsDirty, out _isDirtyPropertyHelper);
        }

        [Display(Name = "Area Identifier")]
        [Browsable(false)]
        [ReadOnly(true)]
        public short AreaId { get => _areaId; set => this.RaiseAndSetIfChanged(ref _areaId, value); }

        [Display(Name = "Area Description")]
        [Browsable(false)]
        [ReadOnly(true)]
        public string AreaDesc { get => _areaDesc; set => this.RaiseAndSetIfChanged(ref _areaDesc, value); }

        [Display(Name = "Part Type Identifier")]
        [Browsable(false)]
        [ReadOnly(true)]
        public short? PartTypeId { get => _partTypeId; set => this.RaiseAndSetIfChanged(ref _partTypeId, value); }

        /// <summary>
        /// PartNumber, PartTypeDesc and RouteDesc omit Browsable(false), so they remain visible
        /// while still marked non-editable.
        /// </summary>
        [Display(Name = "Part Number")]
        [ReadOnly(true)]
        public string PartNumber { get => _partNumber; set => this.RaiseAndSetIfChanged(ref _partNumber, value); }

        [Display(Name = "Part Description")]
        [ReadOnly(true)]
        public string PartTypeDesc { get => _partTypeDesc; set => this.RaiseAndSetIfChanged(ref _partTypeDesc, value); }

        [Display(Name = "Characteristic Identifier")]
        [Browsable(false)]
        [ReadOnly(true)]
        public short StdCharId { get => _stdCharId; set => this.RaiseAndSetIfChanged(ref _stdCharId, value); }

        [Display(Name = "Characteristic Description")]
        [Browsable(false)]
        [ReadOnly(true)]
        public string StdCharDesc { get => _stdCharDesc; set => this.RaiseAndSetIfChanged(ref _stdCharDesc, value); }

        [Display(Name = "Route Identifier")]
        [Browsable(false)]
        [ReadOnly(true)]
        public short? RouteId { get => _routeId; set => this.RaiseAndSetIfChanged(ref _routeId, value); }

        [Display(Name = "Route Description")]
        [ReadOnly(true)]
        public string RouteDesc { get => _routeDesc; set => this.RaiseAndSetIfChanged(ref _routeDesc, value); }

        /// <summary>
        /// Range(0, 99) is narrower than a byte: 120 can be stored but fails DataAnnotations
        /// validation wherever that validation is run.
        /// </summary>
        [Display(Name = "Max Cycles")]
        [Range(0, 99)]
        public byte MaxCycles { get => _maxCycles; set => this.RaiseAndSetIfChanged(ref _maxCycles, value); }

        [Display(Name = "Target")]
        [Required]
        public double TargetLimit { get => _targetLimit; set => this.RaiseAndSetIfChanged(ref _targetLimit, value); }

        [Display(Name = "Tolerance")]
        [Required]
        public double ToleranceLimit { get => _toleranceLimit; set => this.RaiseAndSetIfChanged(ref _toleranceLimit, value); }


        /// <summary>
        /// The returned model is new and carries only ids, MaxCycles, TargetLimit and
        /// ToleranceLimit; descriptions, related entities and IsSyncMaster are left unset.
        /// </summary>
        public TargetToleranceLimitMinimal GetModel()
        {
            return new TargetToleranceLimitMinimal()
            {
                AreaId = this.AreaId,
                PartTypeId = this.PartTypeId,
                StdCharId = this.StdCharId,
                RouteId = this.RouteId,
                MaxCycles = this.MaxCycles,
                TargetLimit = this.TargetLimit,
                ToleranceLimit = this.ToleranceLimit,
            };
        }

        [Browsable(false)]
        public bool IsSyncMaster { get => _isSyncMaster; set => this.RaiseAndSetIfChanged(ref _isSyncMaster, value); }

        [Browsable(false)]
        public bool IsReadOnly { get => _isReadOnly; set => this.RaiseAndSetIfChanged(ref _isReadOnly, value); }

        /// <summary>
        /// Mirrors the helper's current value, false until an edit after construction sets it.
        /// </summary>
        [Browsable(false)]
        public bool IsDirty => _isDirtyPropertyHelper.Value;

        /// <summary>
        /// Only a TargetToleranceLimitViewModel source is used; null or any other type falls
        /// through silently. Just MaxCycles, TargetLimit and ToleranceLimit are copied, and a value
        /// that differs raises Changed, which can latch IsDirty on this instance.
        /// </summary>
        public void Synchronize(object obj)
        {
            if (obj is TargetToleranceLimitViewModel limit)
            {
                MaxCycles = limit.MaxCycles;
                TargetLimit = limit.TargetLimit;
                ToleranceLimit = limit.ToleranceLimit;
            }
        }
    }
}
