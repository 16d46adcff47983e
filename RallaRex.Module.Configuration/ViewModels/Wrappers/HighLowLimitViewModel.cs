/*
 * Wraps one high/low limit record as an editable ReactiveUI view model whose component-model
 * attributes drive how an editor shows each property. The constructor copies keys, descriptions
 * and limits from the record, then starts dirty tracking on the Changed stream. MaxCycles,
 * HighLimit and LowLimit are the values left editable. GetModel builds a new record from the
 * current keys and limits, and Synchronize pulls those three values from another instance of the
 * same type.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reactive.Linq;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Database.Interfaces.Model.Process;
using RallaRex.View.Interfaces;
using ReactiveUI;

// ReSharper disable UseNameofExpression

namespace RallaRex.Module.Configuration.ViewModels.Wrappers
{
	public class HighLowLimitViewModel : ReactiveObject, IModelWrapper<HighLowLimitMinimal>, ISynchronize
	{
		private short _areaId;
		private string _areaDesc;
		private short? _partTypeId;
		private string _partNumber;
		private string _partTypeDesc;
		private short? _routeId;
		private string _routeDesc;
		private short _stdCharId;
		private string _stdCharDesc;
		private byte _maxCycles;
		private decimal _highLimit;
		private decimal _lowLimit;

		private bool _isSyncMaster;
		private bool _isReadOnly;

		/// <summary>
		/// Backs IsDirty; it is assigned once by ToProperty at the end of the constructor.
		/// </summary>
		private readonly ObservableAsPropertyHelper<bool> _isDirtyPropertyHelper;

		public HighLowLimitViewModel(HighLowLimitMinimal limit)
		{
			if (limit == null)
			{
				throw new ArgumentNullException(nameof(limit));
			}

			// Assigning inside SuppressChangeNotifications keeps loading the record off the
			// Changed stream, so it does not count as an edit. The descriptions are read through
			// Area, PartType, StdChar and Route, so each must be populated on the record.
			using (SuppressChangeNotifications())
			{
				AreaId 		= limit.AreaId;
				AreaDesc 	= limit.Area.AreaDesc;
				PartTypeId 	= limit.PartTypeId;
				PartNumber 	= limit.PartType.PartNumber;
				PartTypeDesc = limit.PartType.PartDesc;
				StdCharId 	= limit.StdCharId;
				StdCharDesc = limit.StdChar.StdCharDesc;
				RouteId 	= limit.RouteId;
				RouteDesc 	= limit.Route.RouteDesc;
				MaxCycles 	= limit.MaxCycles;
				HighLimit 	= limit.HighLimit;
				LowLimit 	= limit.LowLimit;
				// IsSyncMaster is taken from the part type rather than the limit, while IsReadOnly
				// is not set here and starts false.
				IsSyncMaster 	= limit.PartType.IsSyncMaster;
			}
			
			// Detect changed properties that may need a cancel and save option
			Changed
				.Skip(1)
				.Select(x => true)
				.ToProperty(this, model => model.IsDirty, out _isDirtyPropertyHelper, initialValue: false);
		}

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

		/// <summary>
		/// A byte already holds 0 to 255, and Range narrows that to 0 to 99 for validators that
		/// read the attribute.
		/// </summary>
		[Display(Name = "Max Cycles")]
		[Range(0, 99)]
		public byte MaxCycles
		{
			get { return _maxCycles; }
			set { this.RaiseAndSetIfChanged(ref _maxCycles, value); }
		}

		[Display(Name = "High Limit")]
		[Required]
		public decimal HighLimit
		{
			get { return _highLimit; }
			set { this.RaiseAndSetIfChanged(ref _highLimit, value); }
		}

		[Display(Name = "Low Limit")]
		[Required]
		public decimal LowLimit
		{
			get { return _lowLimit; }
			set { this.RaiseAndSetIfChanged(ref _lowLimit, value); }
		}

		/// <summary>
		/// Only keys and limit values are copied into the new record, while descriptions and the
		/// two flags are left out.
		/// </summary>
		public HighLowLimitMinimal GetModel()
		{
			return new HighLowLimitMinimal
			{
				AreaId 			= AreaId,
				PartTypeId 	= PartTypeId,
				StdCharId 		= StdCharId,
				RouteId 		= RouteId,
				MaxCycles 		= MaxCycles,
				HighLimit 		= HighLimit,
				LowLimit 		= LowLimit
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
		/// The Changed stream drops its first notification and maps every later one to true.
		/// IsDirty therefore turns true from the second property change after construction, and
		/// nothing here sets it back to false.
		/// </summary>
		[Browsable(false)]
		public bool IsDirty => _isDirtyPropertyHelper.Value;

		/// <summary>
		/// Copies only the editable values from another HighLowLimitViewModel, and any other
		/// object, null included, is ignored. The setters raise notifications, so a differing value
		/// feeds IsDirty.
		/// </summary>
		public void Synchronize(object obj)
		{
			if (obj is HighLowLimitViewModel model)
			{
				MaxCycles 	= model.MaxCycles;
				HighLimit 	= model.HighLimit;
				LowLimit 	= model.LowLimit;
			}
		}
	}
}
