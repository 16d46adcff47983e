/*
 * Wraps a RundownLimitMinimal row as a ReactiveUI view model for editing in a UI that reads the
 * ComponentModel and DataAnnotations attributes on its properties. The constructor copies ids,
 * descriptions from the loaded related entities, and the program, rundown, cycle, angle and torque
 * values into notifying properties, then attaches dirty tracking. GetModel turns the edited state
 * back into a fresh model, and Synchronize copies the editable values from another instance of
 * this wrapper.
 */
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.Interfaces.Model.Process;
using RallaRex.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System;
using System.Reactive.Linq;

namespace RallaRex.Module.Configuration.ViewModels.Wrappers
{
    public class RundownLimitViewModel : ReactiveObject, IModelWrapper<RundownLimitMinimal>, ISynchronize
    {
        /// <summary>
        /// Backing fields for the properties below; each is written only through its property's
        /// RaiseAndSetIfChanged setter, so an actual change raises Changed.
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
        private byte _programNumber;
        private byte _numberOfRundowns;
        private byte _maxCycles;
        private double _angHighLimit;
        private double _angLowLimit;
        private double _trqHighLimit;
        private double _trqLowLimit;
        /// <summary>
        /// Filled from the part type when the row is loaded, not from the limit row, and not
        /// written back by GetModel.
        /// </summary>
        private bool _isSyncMaster;
        private bool _isReadOnly;
        private readonly ObservableAsPropertyHelper<bool> _isDirtyPropertyHelper;

        /// <summary>
        /// The model must have Area, PartType, StdChar and Route loaded, or this throws.
        /// </summary>
        public RundownLimitViewModel(RundownLimitMinimal limit)
        {
            // Rejects null before any navigation property below is dereferenced.
            if (limit == null)
            {
                throw new ArgumentNullException(nameof(limit));
            }

            // Assignments in this block raise no PropertyChanged or Changed, and dirty tracking is
            // attached only after it, so the loaded values never count as edits.
            using (SuppressChangeNotifications())
            {
                AreaId = limit.AreaId;
                // Ids come from the row's own columns and descriptions from its related entities;
                // only the ids go back out through GetModel.
                AreaDesc = limit.Area.AreaDesc;

                PartTypeId = limit.PartTypeId;
                PartNumber = limit.PartType.PartNumber;
                PartTypeDesc = limit.PartType.PartDesc;

                StdCharId = limit.StdCharId;
                StdCharDesc = limit.StdChar.StdCharDesc;

                RouteId = limit.RouteId;
                RouteDesc = limit.Route.RouteDesc;

                ProgramNumber = limit.ProgramNumber;
                NumberOfRundowns = limit.NumberOfRundowns;
                MaxCycles = limit.MaxCycles;
                AngHighLimit = limit.AngHighLimit;
                AngLowLimit = limit.AngLowLimit;
                TrqHighLimit = limit.TrqHighLimit;
                TrqLowLimit = limit.TrqLowLimit;

                IsSyncMaster = limit.PartType.IsSyncMaster;
            }

            // IsDirty starts false; the first Changed emission is skipped and every later one maps
            // to true, with nothing mapping back to false, so once set the flag stays set for this
            // instance. Setting IsReadOnly or IsSyncMaster also raises Changed and feeds the same
            // stream.
            Changed.Skip(1).Select(_ => true).ToProperty(this, model => model.IsDirty, out _isDirtyPropertyHelper);
        }

        /// <summary>
        /// The setters remain public even on ReadOnly(true) columns; the attribute only tells the
        /// editor not to offer editing, and the constructor assigns through these setters.
        /// </summary>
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
        /// Unlike the identifiers, PartNumber, PartTypeDesc and RouteDesc omit Browsable(false), so
        /// they stay visible but not editable.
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
        /// Range(0, 99) narrows the byte's 0 to 255 span: 150 fits the field but fails
        /// DataAnnotations validation wherever that validation is run.
        /// </summary>
        [AdvancedProperty(true)]
        [Display(Name = "Program Number")]
        [Range(0, 99)]
        public byte ProgramNumber { get => _programNumber; set => this.RaiseAndSetIfChanged(ref _programNumber, value); }

        [AdvancedProperty(true)]
        [Display(Name = "Number of Rundowns")]
        [Range(0, 99)]
        public byte NumberOfRundowns { get => _numberOfRundowns; set => this.RaiseAndSetIfChanged(ref _numberOfRundowns, value); }

        [Display(Name = "Max Cycles")]
        [Range(0, 99)]
        public byte MaxCycles { get => _maxCycles; set => this.RaiseAndSetIfChanged(ref _maxCycles, value); }

        [Display(Name = "Angle High Limit")]
        [Required]
        public double AngHighLimit { get => _angHighLimit; set => this.RaiseAndSetIfChanged(ref _angHighLimit, value); }

        [Display(Name = "Angle Low Limit")]
        [Required]
        public double AngLowLimit { get => _angLowLimit; set => this.RaiseAndSetIfChanged(ref _angLowLimit, value); }

        [Display(Name = "Torque High Limit")]
        [Required]
        public double TrqHighLimit { get => _trqHighLimit; set => this.RaiseAndSetIfChanged(ref _trqHighLimit, value); }

        [Display(Name = "Torque Low Limit")]
        [Required]
        public double TrqLowLimit { get => _trqLowLimit; set => this.RaiseAndSetIfChanged(ref _trqLowLimit, value); }

        /// <summary>
        /// Builds a new, detached model: descriptions, navigation properties and IsSyncMaster are
        /// not carried over, so the result holds only the ids and the seven editable settings.
        /// </summary>
        public RundownLimitMinimal GetModel()
        {
            return new RundownLimitMinimal()
            {
                AreaId = this.AreaId,
                PartTypeId = this.PartTypeId,
                StdCharId = this.StdCharId,
                RouteId = this.RouteId,
                ProgramNumber = this.ProgramNumber,
                MaxCycles = this.MaxCycles,
                NumberOfRundowns = this.NumberOfRundowns,
                AngHighLimit = this.AngHighLimit,
                AngLowLimit = this.AngLowLimit,
                TrqHighLimit = this.TrqHighLimit,
                TrqLowLimit = this.TrqLowLimit,
            };
        }

        [Browsable(false)]
        public bool IsSyncMaster { get => _isSyncMaster; set => this.RaiseAndSetIfChanged(ref _isSyncMaster, value); }

        [Browsable(false)]
        public bool IsReadOnly { get => _isReadOnly; set => this.RaiseAndSetIfChanged(ref _isReadOnly, value); }

        [Browsable(false)]
        public bool IsDirty => _isDirtyPropertyHelper.Value;

        /// <summary>
        /// Copies the seven editable settings from another wrapper of this type; anything else,
        /// including null, fails the pattern match and changes nothing. Ids, descriptions,
        /// IsReadOnly and IsSyncMaster are neither copied nor consulted. Only values that differ
        /// raise Changed, so an identical source leaves IsDirty untouched.
        /// </summary>
        public void Synchronize(object obj)
        {
            if (obj is RundownLimitViewModel limit)
            {
                ProgramNumber = limit.ProgramNumber;
                MaxCycles = limit.MaxCycles;
                NumberOfRundowns = limit.NumberOfRundowns;
                AngHighLimit = limit.AngHighLimit;
                AngLowLimit = limit.AngLowLimit;
                TrqHighLimit = limit.TrqHighLimit;
                TrqLowLimit = limit.TrqLowLimit;
            }
        }
    }
}
