/*
 * Wraps a database Area record as an editable view model that raises change notifications, and
 * turns it back into a record. One constructor starts a blank area for a given operation id. The
 * other copies every field from an existing Area. Each setter goes through RaiseAndSetIfChanged,
 * so bindings are notified only when a value actually changes. GetModel builds a fresh Area from
 * the current values and stamps it with the local time.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using ReactiveUI;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;

namespace RallaRex.Module.Configuration.ViewModels.Wrappers
{
	public class AreaViewModel : ValidatingReactiveObject, IModelWrapper<Area>
	{
		/// <summary>
		/// Starts a new area with only OperationId set. AreaId stays 0, both names stay null and
		/// fail their Required rules until filled, and every flag is false.
		/// </summary>
		public AreaViewModel(short operationId)
		{
			OperationId = operationId;
		}

		public AreaViewModel(Area area)
		{
			if (null == area)
			{
				throw new ArgumentNullException(nameof(area));
			}

			// Notifications are suppressed during the copy so that loading an existing record does
			// not look like a series of edits to anything bound to the properties.
			using (SuppressChangeNotifications())
			{
				AreaId = area.AreaId;
				OperationId = area.OperationId;
				AreaName = area.AreaName;
				AreaDesc = area.AreaDesc;
				IsRoutable = area.IsRoutable;
				IsTeardownRoutable = area.IsTeardownRoutable;
				IsTeardownEntry = area.IsTeardownEntry;
				// A null OkToBuild in the record becomes false here. GetModel turns it back into
				// null whenever IsTeardownEntry is false, and the exit pair is handled the same
				// way.
				TeardownEntryOkToBuild = area.TeardownEntryOkToBuild.GetValueOrDefault();
				IsTeardownExit = area.IsTeardownExit;
				TeardownExitOkToBuild = area.TeardownExitOkToBuild.GetValueOrDefault();
			}
		}
		
		private short _areaId;
		/// <summary>
		/// Browsable(false) and ReadOnly(true) keep the key out of property-grid style editors; the
		/// value only travels between the record and GetModel.
		/// </summary>
		[Display (Name = "Area Identifier")]
		[Browsable(false)]
		[ReadOnly (true)]
		public short AreaId
		{
			get { return _areaId; }
			set { this.RaiseAndSetIfChanged(ref _areaId, value); }
		}

		private short _operationId;
		[Display (Name = "Operation Identifier")]
		[Browsable(false)]
		[ReadOnly (true)]
		public short OperationId
		{
			get { return _operationId; }
			set { this.RaiseAndSetIfChanged(ref _operationId, value); }
		}

		private string _areaName;
		[Display (Name = "Area Name")]
		[Required (AllowEmptyStrings = false)]
		public string AreaName
		{
			get { return _areaName; }
			set { this.RaiseAndSetIfChanged(ref _areaName, value); }
		}

		private string _areaDesc;
		[Display (Name = "Area Description")]
		[Required (AllowEmptyStrings = false)]
		public string AreaDesc
		{
			get { return _areaDesc; }
			set { this.RaiseAndSetIfChanged(ref _areaDesc, value); }
		}

		private bool _isRoutable;
		[Display (Name = "Routable")]
		public bool IsRoutable
		{
			get { return _isRoutable; }
			set { this.RaiseAndSetIfChanged(ref _isRoutable, value); }
		}

		private bool _isTeardownRoutable;
		[Display (Name = "Teardown Routable")]
		public bool IsTeardownRoutable
		{
			get { return _isTeardownRoutable; }
			set { this.RaiseAndSetIfChanged(ref _isTeardownRoutable, value); }
		}

		private bool _isTeardownEntry;
		[Display (Name = "Teardown Entry")]
		public bool IsTeardownEntry
		{
			get { return _isTeardownEntry; }
			set { this.RaiseAndSetIfChanged(ref _isTeardownEntry, value); }
		}

		private bool _teardownEntryOkToBuild;
		[Display (Name = "Teardown Entry OK to Build")]
		public bool TeardownEntryOkToBuild
		{
			get { return _teardownEntryOkToBuild; }
			set { this.RaiseAndSetIfChanged(ref _teardownEntryOkToBuild, value); }
		}

		private bool _isTeardownExit;
		[Display (Name = "Teardown Exit")]
		public bool IsTeardownExit
		{
			get { return _isTeardownExit; }
			set { this.RaiseAndSetIfChanged(ref _isTeardownExit, value); }
		}

		private bool _teardownExitOkToBuild;
		[Display (Name = "Teardown Exit OK to Build")]
		public bool TeardownExitOkToBuild
		{
			get { return _teardownExitOkToBuild; }
			set { this.RaiseAndSetIfChanged(ref _teardownExitOkToBuild, value); }
		}

		/// <summary>
		/// Each OkToBuild value is kept only when its teardown flag is set. For example,
		/// IsTeardownEntry false with TeardownEntryOkToBuild true gives a model whose
		/// TeardownEntryOkToBuild is null, while IsTeardownEntry true keeps true. Every call
		/// returns a new object with LastTimestamp set to DateTime.Now.
		/// </summary>
		public Area GetModel()
		{
			var model = new Area
			{
				AreaId = this.AreaId,
				OperationId = this.OperationId,
				AreaName = this.AreaName,
				AreaDesc = this.AreaDesc,
				IsRoutable = this.IsRoutable,
				IsTeardownRoutable = this.IsTeardownRoutable,
				IsTeardownEntry = this.IsTeardownEntry,
				TeardownEntryOkToBuild = !this.IsTeardownEntry ? (bool?)null : this.TeardownEntryOkToBuild,
				IsTeardownExit = this.IsTeardownExit,
				TeardownExitOkToBuild = !this.IsTeardownExit ? (bool?)null : this.TeardownExitOkToBuild,
				LastTimestamp = DateTime.Now
			};

			return model;
		}
	}
}
