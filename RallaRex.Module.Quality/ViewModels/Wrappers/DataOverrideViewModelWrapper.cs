/*
 * Wraps a DataOverride for editing. The constructor copies every model field into change-notifying
 * properties, then derives two kinds of state from them. Per-field read-only flags are fixed from
 * the initial values, and an IsDirty flag turns true on the first edit. GetModel copies the
 * current values back into a new DataOverride. Display, Browsable and ReadOnly attributes supply
 * labels, visibility and locking to any view that reads them.
 */
using ReactiveUI;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reactive.Linq;
using RallaRex.Database.Interfaces.Enums;
using RallaRex.Database.Interfaces.Model.Quality;
using RallaRex.View.Interfaces;

namespace RallaRex.Module.Quality.ViewModels.Wrappers
{
    public class DataOverrideViewModelWrapper : ReactiveObject, IModelWrapper<DataOverride>
    {
        private int _cycleId;
        private string _serialNumber;
        private string _areaDesc;
        private short _stdCharId;
        private string _stdCharDesc;
        private DateTime _routeTimestamp;
        private CharStatus? _charStatus;
        /// <summary>
        /// Each ObservableAsPropertyHelper is assigned in the constructor through ToProperty and
        /// backs the matching Is...ReadOnly or IsDirty getter.
        /// </summary>
        private readonly ObservableAsPropertyHelper<bool> _isCharStatusReadOnlyPropertyHelper;
        private byte? _programNumber;
        private readonly ObservableAsPropertyHelper<bool> _isProgramNumberReadOnlyPropertyHelper;
        private byte? _cycleCount;
        private readonly ObservableAsPropertyHelper<bool> _isCycleCountReadOnlyPropertyHelper;
        private decimal? _highLimitValue;
        private readonly ObservableAsPropertyHelper<bool> _isHighLimitValueReadOnlyPropertyHelper;
        private decimal _numericValue;
        private decimal? _lowLimitValue;
        private readonly ObservableAsPropertyHelper<bool> _isLowLimitValueReadOnlyPropertyHelper;
        private readonly ObservableAsPropertyHelper<bool> _isDirtyPropertyHelper;

        public DataOverrideViewModelWrapper(DataOverride obj)
        {
            if (obj == null)
            {
                throw new ArgumentNullException(nameof(obj));
            }
            // Fields are copied before the subscriptions below exist, so the first emission of
            // each WhenAnyValue carries the model's values rather than defaults.
            CycleId = obj.CycleId;
            SerialNumber = obj.SerialNumber;
            AreaDesc = obj.AreaDesc;
            StdCharId = obj.StdCharId;
            StdCharDesc = obj.StdCharDesc;
            RouteTimestamp = obj.RouteTimestamp;
            CharStatus = obj.CharStatus;
            ProgramNumber = obj.ProgramNumber;
            CycleCount = obj.CycleCount;
            HighLimitValue = obj.HighLimitValue;
            NumericValue = obj.NumericValue;
            LowLimitValue = obj.LowLimitValue;
            // Take(1) computes each flag once from the starting value. A CharStatus that arrived
            // null stays read-only even if it is later assigned, and one that arrived set stays
            // editable even if it is cleared. The next four lines follow the same rule.
            this.WhenAnyValue(x => x.CharStatus).Take(1).Select(x => !x.HasValue).ToProperty(this, wrapper => wrapper.IsCharStatusReadOnly, out _isCharStatusReadOnlyPropertyHelper);
            this.WhenAnyValue(x => x.ProgramNumber).Take(1).Select(x => !x.HasValue).ToProperty(this, wrapper => wrapper.IsProgramNumberReadOnly, out _isProgramNumberReadOnlyPropertyHelper);
            this.WhenAnyValue(x => x.CycleCount).Take(1).Select(x => !x.HasValue).ToProperty(this, wrapper => wrapper.IsCycleCountReadOnly, out _isCycleCountReadOnlyPropertyHelper);
            this.WhenAnyValue(x => x.HighLimitValue).Take(1).Select(x => !x.HasValue).ToProperty(this, wrapper => wrapper.IsHighLimitValueReadOnly, out _isHighLimitValueReadOnlyPropertyHelper);
            this.WhenAnyValue(x => x.LowLimitValue).Take(1).Select(x => !x.HasValue).ToProperty(this, wrapper => wrapper.IsLowLimitValueReadOnly, out _isLowLimitValueReadOnlyPropertyHelper);
            // WhenAnyValue emits the six starting values first and Skip(1) discards them, so
            // IsDirty starts false. Any later change to one of the six makes it true, and nothing
            // sets it back, even if the old value is restored. Setting a property to its current
            // value raises no change and leaves IsDirty alone.
            this.WhenAnyValue(x => x.CharStatus, x => x.ProgramNumber, x => x.CycleCount, x => x.HighLimitValue, x => x.NumericValue, x => x.LowLimitValue).Skip(1).Select(x => true).ToProperty(this, wrapper => wrapper.IsDirty, out _isDirtyPropertyHelper);
        }

        /// <summary>
        /// Browsable(false) hides the property from grids that honour it, and ReadOnly(true) marks
        /// it uneditable. CycleId, SerialNumber and StdCharId are carried for GetModel rather than
        /// for display.
        /// </summary>
        [Display(Name = "Cycle Identifier")]
        [Browsable(false)]
        [ReadOnly(true)]
        public int CycleId
        {
            get => _cycleId;
            set => this.RaiseAndSetIfChanged(ref _cycleId, value);
        }

        [Display(Name = "Serial Number")]
        [Browsable(false)]
        [ReadOnly(true)]
        public string SerialNumber
        {
            get => _serialNumber;
            set => this.RaiseAndSetIfChanged(ref _serialNumber, value);
        }

        /// <summary>
        /// Shown but locked, like StdCharDesc and RouteTimestamp.
        /// </summary>
        [Display(Name = "Area")]
        [ReadOnly(true)]
        public string AreaDesc
        {
            get => _areaDesc;
            set => this.RaiseAndSetIfChanged(ref _areaDesc, value);
        }

        [Display(Name = "Characteristic Identifier")]
        [Browsable(false)]
        [ReadOnly(true)]
        public short StdCharId
        {
            get => _stdCharId;
            set => this.RaiseAndSetIfChanged(ref _stdCharId, value);
        }

        [Display(Name = "Characteristic")]
        [ReadOnly(true)]
        public string StdCharDesc
        {
            get => _stdCharDesc;
            set => this.RaiseAndSetIfChanged(ref _stdCharDesc, value);
        }

        [Display(Name = "Timestamp")]
        [ReadOnly(true)]
        public DateTime RouteTimestamp
        {
            get => _routeTimestamp;
            set => this.RaiseAndSetIfChanged(ref _routeTimestamp, value);
        }

        /// <summary>
        /// Editable unless IsCharStatusReadOnly is true. The other nullable value properties pair
        /// with their own flags in the same way.
        /// </summary>
        [Display(Name = "Status")]
        public CharStatus? CharStatus
        {
            get => _charStatus;
            set => this.RaiseAndSetIfChanged(ref _charStatus, value);
        }

        [Browsable(false)]
        public bool IsCharStatusReadOnly => _isCharStatusReadOnlyPropertyHelper.Value;

        [Display(Name = "Program Number")]
        public byte? ProgramNumber
        {
            get => _programNumber;
            set => this.RaiseAndSetIfChanged(ref _programNumber, value);
        }

        [Browsable(false)]
        public bool IsProgramNumberReadOnly => _isProgramNumberReadOnlyPropertyHelper.Value;

        [Display(Name = "Cycle Count")]
        public byte? CycleCount
        {
            get => _cycleCount;
            set => this.RaiseAndSetIfChanged(ref _cycleCount, value);
        }

        [Browsable(false)]
        public bool IsCycleCountReadOnly => _isCycleCountReadOnlyPropertyHelper.Value;

        [Display(Name = "High Limit")]
        public decimal? HighLimitValue
        {
            get => _highLimitValue;
            set => this.RaiseAndSetIfChanged(ref _highLimitValue, value);
        }

        [Browsable(false)]
        public bool IsHighLimitValueReadOnly => _isHighLimitValueReadOnlyPropertyHelper.Value;

        /// <summary>
        /// Non-nullable, so it has no read-only flag, yet it still counts toward IsDirty.
        /// </summary>
        [Display(Name = "Value")]
        public decimal NumericValue
        {
            get => _numericValue;
            set => this.RaiseAndSetIfChanged(ref _numericValue, value);
        }

        [Display(Name = "Low Limit")]
        public decimal? LowLimitValue
        {
            get => _lowLimitValue;
            set => this.RaiseAndSetIfChanged(ref _lowLimitValue, value);
        }

        [Browsable(false)]
        public bool IsLowLimitValueReadOnly => _isLowLimitValueReadOnlyPropertyHelper.Value;


        /// <summary>
        /// Stays true once set; a wrapper built fresh from GetModel starts false again.
        /// </summary>
        [Browsable(false)]
        public bool IsDirty => _isDirtyPropertyHelper.Value;

        /// <summary>
        /// Builds a new DataOverride from the current values, including edits. It does not reset
        /// IsDirty or the read-only flags.
        /// </summary>
        public DataOverride GetModel() => new DataOverride
        {
            CycleId = CycleId,
            SerialNumber = SerialNumber,
            AreaDesc = AreaDesc,
            StdCharId = StdCharId,
            StdCharDesc = StdCharDesc,
            RouteTimestamp = RouteTimestamp,
            CharStatus = CharStatus,
            ProgramNumber = ProgramNumber,
            CycleCount = CycleCount,
            HighLimitValue = HighLimitValue,
            NumericValue = NumericValue,
            LowLimitValue = LowLimitValue
        };
    }
}
