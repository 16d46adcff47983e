/*
 * Turns a heatmap kind and an aggregation choice into a stored procedure name and an aggregate
 * keyword. It then runs that procedure over a time window and maps its rows to Heatmap objects.
 * Both lookups happen before any connection is requested, so an unsupported enum value throws
 * NotImplementedException without touching the database.
 */
namespace RallaRex.Database.SqlServer.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using Dapper;
    using RallaRex.Database.Interfaces;
    using RallaRex.Database.Interfaces.Enums;
    using RallaRex.Database.Interfaces.Model;
    using System.Threading.Tasks;

    public class HeatmapDataAccess : IHeatmapDataAccess
    {
        private readonly IDbConnectionService _connectionService;

        public HeatmapDataAccess(IDbConnectionService connectionService)
        {
            _connectionService = connectionService;
        }

        public async Task<IEnumerable<Heatmap>> GetAsync(
            HeatmapEnum heatmap,
            DateTime startDateTime,
            DateTime endDateTime,
            AggregationEnum aggregation,
            double ignoreCyclesOver)
        {
            // Starts empty; every branch below that does not throw overwrites it.
            string procName = string.Empty;

            // Example: StarvedHeatmap selects Report.StarvedHeatmap, while CycleTimeHeatmap runs
            // Report.CycleEfficiencyHeatmap, whose name differs from the enum member.
            switch (heatmap)
            {
                case HeatmapEnum.BlockedHeatmap:
                    procName = "Report.BlockedHeatmap";
                    break;
                case HeatmapEnum.StarvedHeatmap:
                    procName = "Report.StarvedHeatmap";
                    break;
                case HeatmapEnum.CycleTimeHeatmap:
                    procName = "Report.CycleEfficiencyHeatmap";
                    break;
                case HeatmapEnum.DowntimeHeatmap:
                    procName = "Report.DowntimeHeatmap";
                    break;
                default:
                    throw new NotImplementedException();
            }

            var aggregationValue = string.Empty;

            // The enum is reduced to a SQL aggregate keyword that is passed as a parameter; for
            // example, AggregationEnum.Max becomes 'MAX'.
            switch (aggregation)
            {
                case AggregationEnum.Average:
                    aggregationValue = "AVG";
                    break;
                case AggregationEnum.Min:
                    aggregationValue = "MIN";
                    break;
                case AggregationEnum.Max:
                    aggregationValue = "MAX";
                    break;
                case AggregationEnum.Sum:
                    aggregationValue = "SUM";
                    break;
                default:
                    throw new NotImplementedException();
            }

            using (var connection = this._connectionService.Connect())
            {
                var parameters = new DynamicParameters();
                // A fixed length of 3 fits every keyword the switch can produce, since AVG, MIN,
                // MAX and SUM are each three characters.
                parameters.Add("@Aggregation", aggregationValue, System.Data.DbType.AnsiStringFixedLength, size: 3);
                parameters.Add("@StartTimestamp", startDateTime, System.Data.DbType.DateTime2, size: 3);
                parameters.Add("@EndTimestamp", endDateTime, System.Data.DbType.DateTime2, size: 3);
                // The double threshold is sent with DbType.Decimal, so it is converted to a
                // decimal parameter on the way to the procedure.
                parameters.Add("@IgnoreCyclesOver", ignoreCyclesOver, System.Data.DbType.Decimal);

                return await connection.QueryAsync<Heatmap>(
                    procName,
                    parameters,
                    commandType: System.Data.CommandType.StoredProcedure);
            }
        }
    }
}
