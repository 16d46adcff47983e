/*
 * Supplies date-range parameters for the reject metrics report and loads its rows through the
 * generic pivot data access, with loading allowed only for a forward range.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Infrastructure.Services;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Reporting.ViewModels
{
	public class RejectMetricsParameterViewModel : BasePivotViewModel<RejectMetric>
	{
		private readonly IGenericPivotDataAccess _dataAccess;

		public RejectMetricsParameterViewModel(IGenericPivotDataAccess dataAccess, IReactiveEventAggregator eventAggregator) : base(dataAccess, eventAggregator)
		{
			_dataAccess = dataAccess ?? throw new ArgumentNullException(nameof(dataAccess));
			// Equal or reversed timestamps disable loading; the defaults, one day either side of
			// construction time, pass.
			CanLoad = this.WhenAnyValue(x => x.StartTimestamp, x => x.EndTimestamp, (s, e) => s < e);
		}

		private DateTime _startTimestamp = DateTime.Now.AddDays(-1);
		public DateTime StartTimestamp
		{
			get => _startTimestamp;
			set => this.RaiseAndSetIfChanged(ref _startTimestamp, value);
		}

		private DateTime _endTimestamp = DateTime.Now.AddDays(1);
		public DateTime EndTimestamp
		{
			get => _endTimestamp;
			set => this.RaiseAndSetIfChanged(ref _endTimestamp, value);
		}

		protected override Task<IEnumerable<RejectMetric>> Loading()
		{
			// Both bounds go as DateTime2 values and the two byte values are sent as 0; the rows
			// come back from the command named Report.RejectMetrics, mapped onto RejectMetric.
			var dynamicParameters = new DynamicParameters();
			dynamicParameters.Add("@StartTimestamp", StartTimestamp, DbType.DateTime2, size: 3);
			dynamicParameters.Add("@EndTimestamp", EndTimestamp, DbType.DateTime2, size: 3);
			dynamicParameters.Add("@RowAsc", 0, DbType.Byte);
			dynamicParameters.Add("@RowDesc", 0, DbType.Byte);

			return _dataAccess.GetAsync<RejectMetric>("Report.RejectMetrics", dynamicParameters);
		}
	}
}
