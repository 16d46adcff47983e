/*
 * Runs the Report.AreaDetail stored procedure for one area over a start/end time window and maps
 * each returned row to an AreaDetail object through Dapper. Each call gets its own connection from
 * the injected service and disposes it once the awaited query finishes.
 */
namespace RallaRex.Database.SqlServer.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dapper;
    using RallaRex.Database.Interfaces;
    using RallaRex.Database.Interfaces.Model.Report;

    public class AreaDetailDataAccess : IAreaDetailDataAccess
    {
        private readonly IDbConnectionService _connection;

        public AreaDetailDataAccess(IDbConnectionService connection)
        {
            _connection = connection;
        }

        public async Task<IEnumerable<AreaDetail>> Execute(
            short areaId,
            DateTime startTimestamp,
            DateTime endTimestamp)
        {
            using (var connection = this._connection.Connect())
            {
                var parameters = new DynamicParameters();
                // No DbType is given for these parameters, so Dapper infers their types from the
                // short and DateTime values.
                parameters.Add("@AreaId", areaId);
                parameters.Add("@StartTimestamp", startTimestamp);
                parameters.Add("@EndTimestamp", endTimestamp);

                return await connection.QueryAsync<AreaDetail>(
                    "Report.AreaDetail",
                    parameters,
                    commandType: System.Data.CommandType.StoredProcedure);
            }
        }
    }
}
