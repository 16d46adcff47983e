/*
 * Supplies the parameters and the query for a quality-metrics pivot. The user picks a start and
 * end time, and CanLoad allows loading only while the start is before the end. Loading then calls
 * the stored procedure Report.QualityPivotMetrics through the generic pivot data access, using
 * Dapper parameters. The base class gets the same data access and event aggregator.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Reactive;
using System.Threading.Tasks;
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Infrastructure.Services;
using ReactiveUI;

namespace RallaRex.Module.Reporting.ViewModels
{
    public class QualityParameterViewModel : BasePivotViewModel<QualityMetric>
    {
        private readonly IGenericPivotDataAccess _dataAccess;

        public QualityParameterViewModel(IGenericPivotDataAccess dataAccess, IReactiveEventAggregator eventAggregator)
            : base(dataAccess, eventAggregator)
        {
            _dataAccess = dataAccess ?? throw new ArgumentNullException(nameof(dataAccess));

            // The check is strictly less-than, so equal times (start = end) give false, as do
            // reversed times.
            CanLoad = this.WhenAnyValue(
                x => x.StartTimestamp,
                x => x.EndTimestamp,
                (s, e) => s < e);
        }

        #region Display Properties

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

        #endregion

        protected override Task<IEnumerable<QualityMetric>> Loading()
        {
            // use Dapper

            var parameter = new DynamicParameters();
            // Both times are read when Loading runs, so the values current at that moment are sent
            // as DateTime2 inputs.
            parameter.Add("@StartTimestamp", StartTimestamp, DbType.DateTime2, ParameterDirection.Input, 3);
            parameter.Add("@EndTimestamp", EndTimestamp, DbType.DateTime2, ParameterDirection.Input, 3);

            // Both byte flags are sent as 0 on every load.
            parameter.Add("@RowAsc", 0, DbType.Byte);
            parameter.Add("@RowDesc", 0, DbType.Byte);

            return _dataAccess.GetAsync<QualityMetric>("Report.QualityPivotMetrics", parameter);
        }
    }
}
