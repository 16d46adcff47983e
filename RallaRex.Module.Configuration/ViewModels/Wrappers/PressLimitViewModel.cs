/*
 * Wraps one press limit record as an editable ReactiveUI view model whose component-model
 * attributes drive how an editor shows each property. The constructor copies keys, descriptions,
 * program number, cycle count and force and distance limits from the record, then starts dirty
 * tracking on the Changed stream. GetModel turns the current keys and values back into a new
 * record. Synchronize copies the editable values from another instance, so one limit can mirror
 * another.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reactive.Linq;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.Interfaces.Model.Process;
using RallaRex.Interfaces;
using RallaRex.View.Interfaces;
using ReactiveUI;

// ReSharper disable UseNameofExpression

namespace RallaRex.Module.Configuration.ViewModels.Wrappers
{
	public class PressLimitViewModel : ReactiveObject, IModelWrapper<PressLimitMinimal>, ISynchronize
	{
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
		private byte _maxCycles;
		private double _forceHighLimit;
		private double _forceLowLimit;
		private double _distHighLimit;
		private double _distLowLimit;

		private bool _isSyncMaster;
		private bool _isReadOnly;

		/// <summary>
		/// Backs IsDirty; it is assigned once by ToProperty at the end of the constructor.
		/// </summary>
		private readonly ObservableAsPropertyHelper<bool> _isDirtyPropertyHelper;

		public PressLimitViewModel(PressLimitMinimal limit)
		{
			if (limit == null)
			{
				throw new ArgumentNullException(nameof(limit));
			}

			// Setting properties while notifications are suppressed keeps this initial load off
			// the Changed stream, so a freshly built wrapper is not dirty. Area, PartType, StdChar
			// and Route are dereferenced for their descriptions, so each must be populated on the
			// record.
			using (SuppressChangeNotifications())
			{
				AreaId = limit.AreaId;
				AreaDesc = limit.Area.AreaDesc;
				PartTypeId = limit.PartTypeId;
				PartNumber = limit.PartType.PartNumber;
				PartTypeDesc = limit.PartType.PartDesc;
				StdCharId = limit.StdCharId;
				StdCharDesc = limit.StdChar.StdCharDesc;
				RouteId = limit.RouteId;
				RouteDesc = limit.Route.RouteDesc;
				ProgramNumber = limit.ProgramNumber;
				MaxCycles = limit.MaxCycles;
				ForceHighLimit = limit.ForceHighLimit;
				ForceLowLimit = limit.ForceLowLimit;
				DistHighLimit = limit.DistHighLimit;
				DistLowLimit = limit.DistLowLimit;
				// IsSyncMaster comes from the part type, while IsReadOnly is left at false.
				IsSyncMaster = limit.PartType.IsSyncMaster;
			}

			// Detect changed properties that may need a cancel and save option
			Changed
				.Skip(1)
				.Select(x => true)
				.ToProperty(this, model => model.IsDirty, out _isDirtyPropertyHelper, initialValue: false);
		}

		/// <summary>
		/// Browsable(false) hides a property from attribute-driven grids and ReadOnly(true) blocks
		/// editing there, but the public setter still accepts assignments from code.
		/// </summary>
		[Display(Name = "Area Identifier")]
		[Browsable(false)]
		[ReadOnly(true)]
		public short AreaId
		{
			get => _areaId;
			set { this.RaiseAndSetIfChanged(ref _areaId, value); }
		}

		[Display(Name = "Area Description")]
		[Browsable(false)]
		[ReadOnly(true)]
		public string AreaDesc
		{
			get { return _areaDesc; }
			set { this.RaiseAndSetIfChanged(ref _areaDesc, value); }
		}

		[Display(Name = "Part Type Identifier")]
		[Browsable(false)]
		[ReadOnly(true)]
		public short? PartTypeId
		{
			get { return _partTypeId; }
			set { this.RaiseAndSetIfChanged(ref _partTypeId, value); }
		}

		[Display(Name = "Part Number")]
		[ReadOnly(true)]
		public string PartNumber
		{
			get { return _partNumber; }
			set { this.RaiseAndSetIfChanged(ref _partNumber, value); }
		}

		[Display(Name = "Part Description")]
		[ReadOnly(true)]
		public string PartTypeDesc
		{
			get { return _partTypeDesc; }
			set { this.RaiseAndSetIfChanged(ref _partTypeDesc, value); }
		}

		[Display(Name = "Characteristic Identifier")]
		[Browsable(false)]
		[ReadOnly(true)]
		public short StdCharId
		{
			get { return _stdCharId; }
			set { this.RaiseAndSetIfChanged(ref _stdCharId, value); }
		}

		[Display(Name = "Characteristic Description")]
		[Browsable(false)]
		[ReadOnly(true)]
		public string StdCharDesc
		{
			get { return _stdCharDesc; }
			set { this.RaiseAndSetIfChanged(ref _stdCharDesc, value); }
		}

		[Display(Name = "Route Identifier")]
		[Browsable(false)]
		[ReadOnly(true)]
		public short? RouteId
		{
			get { return _routeId; }
			set { this.RaiseAndSetIfChanged(ref _routeId, value); }
		}

		[Display(Name = "Route Description")]
		[ReadOnly(true)]
		public string RouteDesc
		{
			get { return _routeDesc; }
			set { this.RaiseAndSetIfChanged(ref _routeDesc, value); }
		}

		/// <summary>
		/// The byte type allows 0 to 255, and Range limits ProgramNumber to 0 to 99 for validators
		/// that read the attribute.
		/// </summary>
		[Display(Name = "Program Number")]
		[AdvancedProperty(true)]
		[Range(0, 99)]
		public byte ProgramNumber
		{
			get { return _programNumber; }
			set { this.RaiseAndSetIfChanged(ref _programNumber, value); }
		}

		[Display(Name = "Max Cycles")]
		[Range(0, 99)]
		public byte MaxCycles
		{
			get { return _maxCycles; }
			set { this.RaiseAndSetIfChanged(ref _maxCycles, value); }
		}

		/// <summary>
		/// Required cannot fail on a non-nullable double, since the property always holds a value.
		/// </summary>
		[Display(Name = "Force High Limit")]
		[Required]
		public double ForceHighLimit
		{
			get { return _forceHighLimit; }
			set { this.RaiseAndSetIfChanged(ref _forceHighLimit, value); }
		}

		[Display(Name = "Force Low Limit")]
		[Required]
		public double ForceLowLimit
		{
			get { return _forceLowLimit; }
			set { this.RaiseAndSetIfChanged(ref _forceLowLimit, value); }
		}

		[Display(Name = "Distance High Limit")]
		[Required]
		public double DistHighLimit
		{
			get { return _distHighLimit; }
			set { this.RaiseAndSetIfChanged(ref _distHighLimit, value); }
		}

		[Display(Name = "Distance Low Limit")]
		[Required]
		public double DistLowLimit
		{
			get { return _distLowLimit; }
			set { this.RaiseAndSetIfChanged(ref _distLowLimit, value); }
		}

		/// <summary>
		/// Keys and the six editable values go into the new record, while descriptions and the two
		/// flags are not copied.
		/// </summary>
		public PressLimitMinimal GetModel()
		{
			return new PressLimitMinimal
			{
				AreaId = AreaId,
				PartTypeId = PartTypeId,
				StdCharId = StdCharId,
				RouteId = RouteId,
				ProgramNumber = ProgramNumber,
				MaxCycles = MaxCycles,
				ForceHighLimit = ForceHighLimit,
				ForceLowLimit = ForceLowLimit,
				DistHighLimit = DistHighLimit,
				DistLowLimit = DistLowLimit
			};
		}

		[Browsable(false)]
		public bool IsSyncMaster
		{
			get { return _isSyncMaster; }
			set { this.RaiseAndSetIfChanged(ref _isSyncMaster, value); }
		}

		[Browsable(false)]
		public bool IsReadOnly
		{
			get { return _isReadOnly; }
			set { this.RaiseAndSetIfChanged(ref _isReadOnly, value); }
		}

		/// <summary>
		/// The Changed stream skips its first notification and maps each later one to true. The
		/// first property change after construction therefore leaves IsDirty false, a second one
		/// sets it true, and it is never reset here. Equal assignments raise nothing, so they never
		/// count.
		/// </summary>
		[Browsable(false)]
		public bool IsDirty => _isDirtyPropertyHelper.Value;

		/// <summary>
		/// Copies program number, cycles and both limit pairs from another PressLimitViewModel,
		/// leaving keys and descriptions unchanged; other objects or null are ignored. Each setter
		/// raises a notification when its value differs, which feeds IsDirty.
		/// </summary>
		public void Synchronize(object obj)
		{
			if (obj is PressLimitViewModel model)
			{
				ProgramNumber = model.ProgramNumber;
				MaxCycles = model.MaxCycles;
				ForceLowLimit = model.ForceLowLimit;
				ForceHighLimit = model.ForceHighLimit;
				DistLowLimit = model.DistLowLimit;
				DistHighLimit = model.DistHighLimit;
			}
		}
	}
}
