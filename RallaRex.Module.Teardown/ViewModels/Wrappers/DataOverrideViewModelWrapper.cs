/*
 * Wraps a DataOverride record as a change-notifying row whose display attributes name its columns.
 * It derives a read-only Percentage from the high limit, low limit and numeric value through
 * GradientService.Percentage. The percentage is recomputed whenever any of those three properties
 * changes, and it is null whenever either limit is missing.
 */
using RallaRex.Database.Interfaces.Enums;
using RallaRex.Database.Interfaces.Model.Quality;
using RallaRex.View.Infrastructure;

using ReactiveUI;

using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reactive.Linq;

namespace RallaRex.Module.Teardown.ViewModels.Wrappers
{
	public class DataOverrideViewModelWrapper : ReactiveObject
	{
		private Int32 _cycleId;
		private String _areaDesc;
		private String _stdCharDesc;
		private DateTime _routeTimestamp;
		private CharStatus? _charStatus;
		private Decimal? _highLimit;
		private Decimal _numericValue;
		private Decimal? _lowLimit;


		/// <summary>
		/// The record's values are copied into the properties before the pipeline is built, and
		/// WhenAnyValue emits the current triple as soon as it is subscribed, so Percentage already
		/// reflects the loaded values before any edit.
		/// </summary>
		public DataOverrideViewModelWrapper(DataOverride entity)
		{
			this.CycleId = entity.CycleId;
			this.AreaDesc = entity.AreaDesc;
			this.StdCharDesc = entity.StdCharDesc;
			this.RouteTimestamp = entity.RouteTimestamp;
			this.CharStatus = entity.CharStatus;
			this.HighLimit = entity.HighLimitValue;
			this.NumericValue = entity.NumericValue;
			this.LowLimit = entity.LowLimitValue;
			// Item1 is HighLimit, Item2 is LowLimit and Item3 is NumericValue. For example, a null
			// HighLimit gives a null Percentage without calling GradientService. When both limits
			// are present they are unwrapped from Decimal? and passed with the value in the order
			// high, low, value.
			_percentagePropertyHelper =
					this.WhenAnyValue(x => x.HighLimit, x => x.LowLimit, x => x.NumericValue)
							.Select(x =>
								x.Item1 == null || x.Item2 == null ? null
								: (Double?)GradientService.Percentage((Decimal)x.Item1, (Decimal)x.Item2, x.Item3))
							.ToProperty(this, model => model.Percentage);
		}

		[Browsable(false)]
		public Int32 CycleId { get => this._cycleId; set => this.RaiseAndSetIfChanged(ref this._cycleId, value); }

		[Display(Name = "Area")]
		public String AreaDesc { get => this._areaDesc; set => this.RaiseAndSetIfChanged(ref this._areaDesc, value); }

		[Display(Name = "Characteristic")]
		public String StdCharDesc { get => this._stdCharDesc; set => this.RaiseAndSetIfChanged(ref this._stdCharDesc, value); }

		[Display(Name = "Timestamp")]
		public DateTime RouteTimestamp { get => this._routeTimestamp; set => this.RaiseAndSetIfChanged(ref this._routeTimestamp, value); }

		[Display(Name = "Status")]
		public CharStatus? CharStatus { get => this._charStatus; set => this.RaiseAndSetIfChanged(ref this._charStatus, value); }

		[Display(Name = "High Limit")]
		public Decimal? HighLimit { get => this._highLimit; set => this.RaiseAndSetIfChanged(ref this._highLimit, value); }

		[Display(Name = "Value")]
		public Decimal NumericValue { get => this._numericValue; set => this.RaiseAndSetIfChanged(ref this._numericValue, value); }

		[Display(Name = "Low Limit")]
		public Decimal? LowLimit { get => this._lowLimit; set => this.RaiseAndSetIfChanged(ref this._lowLimit, value); }


		private readonly ObservableAsPropertyHelper<Double?> _percentagePropertyHelper;
		public Double? Percentage { get => this._percentagePropertyHelper.Value; }
	}
}
