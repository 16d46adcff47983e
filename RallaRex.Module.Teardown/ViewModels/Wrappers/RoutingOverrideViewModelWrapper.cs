/*
 * Wraps a RoutingOverride record as an editable, change-notifying row, with display attributes
 * naming visible columns and Browsable(false) hiding identifiers and internal flags. The
 * constructor copies the record in with notifications suppressed, then builds IsDirty from the
 * Changed stream so later edits flip it to true. GetModel maps the current values back into a new
 * RoutingOverride. Two flags are derived, not copied: skip is allowed only for a status-I cycle
 * the record marks skippable, and the row is read-only whenever the record is not
 * teardown-routable.
 */
using RallaRex.Database.Interfaces.Enums;
using RallaRex.Database.Interfaces.Model;
using RallaRex.View.Interfaces;

using ReactiveUI;

using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reactive.Linq;
using System.Windows;

namespace RallaRex.Module.Teardown.ViewModels.Wrappers
{
	public class RoutingOverrideViewModelWrapper : ReactiveObject, IModelWrapper<RoutingOverride>
	{
		private Int32? _cycleId;
		private String _operationDesc;
		private Int16 _areaId;
		private String _areaDesc;
		private String _serialNumber;
		private String _partNumber;
		private String _partDesc;
		private RoutingEnforcement _routingEnforcement;
		private DateTime? _cycleStartTimestamp;
		private DateTime? _cycleEndTimestamp;
		private RoutingCycleStatus? _analyticsCycleStatus;
		private RoutingCycleStatus? _routingCycleStatus;
		private Int32 _attempt;
		private Int32 _attemptsRemaining;
		private Boolean _isReintroductionAllowed;
		private Boolean _isSkipAllowed;
		private String _rejectReasonDesc;
		private Boolean _isReadOnly;
		private Int16 _seqOrder;

		public RoutingOverrideViewModelWrapper(RoutingOverride entity)
		{

			// SuppressChangeNotifications keeps the initial copy from raising property-changed
			// events. The IsDirty pipeline is subscribed only after this block, so loading the
			// record cannot mark the row dirty.
			using (this.SuppressChangeNotifications())
			{
				this.CycleId = entity.CycleId;
				this.OperationDesc = entity.OperationDesc;
				this.AreaId = entity.AreaId;
				this.AreaDesc = entity.AreaDesc;
				this.SerialNumber = entity.SerialNumber;
				this.PartNumber = entity.PartNumber;
				this.PartDesc = entity.PartDesc;
				this.RoutingEnforcement = entity.RouteEnforcement;
				this.CycleStartTimestamp = entity.CycleStartTimestamp;
				this.CycleEndTimestamp = entity.CycleEndTimestamp;
				this.AnalyticsCycleStatus = entity.AnalyticsCycleStatus;
				this.RoutingCycleStatus = entity.RoutingCycleStatus;
				this.Attempt = entity.Attempt;
				this.AttemptsRemaining = entity.AttemptsRemaining;
				// IsTeardownRoutable feeds two properties in opposite senses: true gives
				// IsReintroductionAllowed true and IsReadOnly false, while false gives the
				// reverse.
				this.IsReintroductionAllowed = entity.IsTeardownRoutable;
				this.IsSkipAllowed = entity.RoutingCycleStatus == global::RallaRex.Database.Interfaces.Enums.RoutingCycleStatus.I && entity.IsTeardownSkipable;
				this.RejectReasonDesc = entity.RejectReasonDesc;
				this.IsReadOnly = !entity.IsTeardownRoutable;
				this.SeqOrder = entity.SeqOrder;
			}

			// Skip(1) ignores the IsDirty notification that ToProperty raises for the initial value,
			// so the first edit after load sets IsDirty. Once true it never resets, and it
			// starts false without being read from the helper immediately.
			_isDirtyPropertyHelper =
				this.Changed.Skip(1)
				.Select(x => true)
				.ToProperty(this, model => model.IsDirty, false, false);
		}


		[Browsable(false)]
		public Int32? CycleId { get => this._cycleId; set => this.RaiseAndSetIfChanged(ref this._cycleId, value); }

		[Display(Name = "Operation")]
		public String OperationDesc { get => this._operationDesc; set => this.RaiseAndSetIfChanged(ref this._operationDesc, value); }

		[Display(Name = "AreaId")]
		[Browsable(false)]
		public Int16 AreaId { get => this._areaId; set => this.RaiseAndSetIfChanged(ref this._areaId, value); }

		[Display(Name = "Area")]
		public String AreaDesc { get => this._areaDesc; set => this.RaiseAndSetIfChanged(ref this._areaDesc, value); }

		[Browsable(false)]
		public String SerialNumber { get => this._serialNumber; set => this.RaiseAndSetIfChanged(ref this._serialNumber, value); }

		[Browsable(false)]
		public String PartNumber { get => this._partNumber; set => this.RaiseAndSetIfChanged(ref this._partNumber, value); }

		[Browsable(false)]
		public String PartDesc { get => this._partDesc; set => this.RaiseAndSetIfChanged(ref this._partDesc, value); }

		[Display(Name = "Enforcement")]
		public RoutingEnforcement RoutingEnforcement { get => this._routingEnforcement; set => this.RaiseAndSetIfChanged(ref this._routingEnforcement, value); }

		[Display(Name = "Cycle Start")]
		public DateTime? CycleStartTimestamp { get => this._cycleStartTimestamp; set => this.RaiseAndSetIfChanged(ref this._cycleStartTimestamp, value); }

		[Display(Name = "Cycle Stop")]
		public DateTime? CycleEndTimestamp { get => this._cycleEndTimestamp; set => this.RaiseAndSetIfChanged(ref this._cycleEndTimestamp, value); }

		[Browsable(false)]
		public RoutingCycleStatus? AnalyticsCycleStatus { get => this._analyticsCycleStatus; set => this.RaiseAndSetIfChanged(ref this._analyticsCycleStatus, value); }

		[Display(Name = "Status")]
		public RoutingCycleStatus? RoutingCycleStatus { get => this._routingCycleStatus; set => this.RaiseAndSetIfChanged(ref this._routingCycleStatus, value); }

		[Display(Name = "Attempt")]
		public Int32 Attempt { get => this._attempt; set => this.RaiseAndSetIfChanged(ref this._attempt, value); }

		[Display(Name = "Remaining")]
		public Int32 AttemptsRemaining { get => this._attemptsRemaining; set => this.RaiseAndSetIfChanged(ref this._attemptsRemaining, value); }

		[Display(Name = "Repair Allowed")]
		public Boolean IsReintroductionAllowed { get => this._isReintroductionAllowed; set => this.RaiseAndSetIfChanged(ref this._isReintroductionAllowed, value); }

		[Display(Name = "Skip Allowed")]
		public Boolean IsSkipAllowed { get => this._isSkipAllowed; set => this.RaiseAndSetIfChanged(ref this._isSkipAllowed, value); }

		[Display(Name = "Reject Reason")]
		public String RejectReasonDesc { get => this._rejectReasonDesc; set => this.RaiseAndSetIfChanged(ref this._rejectReasonDesc, value); }

		/// <summary>
		/// ReadOnly(true) marks the property for descriptor-based consumers, yet the setter stays
		/// public and still raises change notification through RaiseAndSetIfChanged.
		/// </summary>
		[Browsable(false), ReadOnly(true)]
		public Boolean IsReadOnly { get => this._isReadOnly; set => this.RaiseAndSetIfChanged(ref this._isReadOnly, value); }

		[Browsable(false)]
		public Int16 SeqOrder { get => this._seqOrder; set => this.RaiseAndSetIfChanged(ref this._seqOrder, value); }





		/// <summary>
		/// Holds the latest value of the Changed-based pipeline. IsDirty reads from it and has no
		/// setter, so dirtiness comes only from editing a property of the wrapper and cannot be
		/// assigned directly.
		/// </summary>
		private readonly ObservableAsPropertyHelper<Boolean> _isDirtyPropertyHelper;
		[Browsable(false)]
		public Boolean IsDirty { get => this._isDirtyPropertyHelper.Value; }

		/// <summary>
		/// Builds a new RoutingOverride on every call from the current property values. Three
		/// values are renamed on the way back: RoutingEnforcement becomes RouteEnforcement,
		/// IsReintroductionAllowed becomes IsTeardownRoutable and IsSkipAllowed becomes
		/// IsTeardownSkipable. AreaId, IsReadOnly and IsDirty are not set on the returned object.
		/// </summary>
		public RoutingOverride GetModel() => new RoutingOverride
		{
			CycleId = this.CycleId,
			OperationDesc = this.OperationDesc,
			AreaDesc = this.AreaDesc,
			SerialNumber = this.SerialNumber,
			PartNumber = this.PartNumber,
			PartDesc = this.PartDesc,
			RouteEnforcement = this.RoutingEnforcement,
			AnalyticsCycleStatus = this.AnalyticsCycleStatus,
			RoutingCycleStatus = this.RoutingCycleStatus,
			CycleStartTimestamp = this.CycleStartTimestamp,
			CycleEndTimestamp = this.CycleEndTimestamp,
			Attempt = this.Attempt,
			AttemptsRemaining = this.AttemptsRemaining,
			IsTeardownRoutable = this.IsReintroductionAllowed,
			IsTeardownSkipable = this.IsSkipAllowed,
			RejectReasonDesc = this.RejectReasonDesc,
			SeqOrder = this.SeqOrder,
		};
	}
}
