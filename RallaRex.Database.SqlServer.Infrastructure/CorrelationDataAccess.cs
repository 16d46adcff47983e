/*
 * Runs the Report.Correlation1 stored procedure for one area over a start/end time window and maps
 * each returned row to a Correlation object with Dapper. Each call opens its own connection
 * through the injected service and disposes it after the awaited query completes.
 */
namespace RallaRex.Database.SqlServer.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using Dapper;
    using RallaRex.Database.Interfaces;
    using RallaRex.Database.Interfaces.Interfaces;
    using RallaRex.Database.Interfaces.Model.Report;
    using System.Threading.Tasks;

    public class CorrelationDataAccess : ICorrelationDataAccess
    {
        private readonly IDbConnectionService _connectionService;

        public CorrelationDataAccess(IDbConnectionService connectionService)
        {
            _connectionService = connectionService;
        }

        public async Task<IEnumerable<Correlation>> Execute(
            short areaId,
            DateTime startTimestamp,
            DateTime endTimestamp)
        {
            using (var connection = this._connectionService.Connect())
            {
                var parameters = new DynamicParameters();
                parameters.Add("@AreaId", areaId);
                parameters.Add("@StartTimestamp", startTimestamp);
                parameters.Add("@EndTimestamp", endTimestamp);

                // The await sits inside the using block, so the connection is disposed only after
                // the query task has finished, not while it is still running.
                return await connection.QueryAsync<Correlation>(
                    "Report.Correlation1",
                    parameters,
                    commandType: System.Data.CommandType.StoredProcedure);
            }
        }
    }
}
