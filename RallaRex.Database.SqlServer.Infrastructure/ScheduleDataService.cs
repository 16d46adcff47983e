/*
 * Calls the schedule stored procedures for a given moment, passing the time as a DateTime2
 * parameter. One procedure answers with a single scalar yes or no. The other returns the scheduled
 * production rows as ScheduledProduction objects. Each call opens its own connection and disposes
 * it before returning.
 */
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    /// <summary>
    ///     Provides methods of accessing section schedule data.
    /// </summary>
    public class ScheduleDataService : IScheduleDataService
    {
        private readonly IDbConnectionService _connectionService;

        public ScheduleDataService(IDbConnectionService connectionService)
        {
            _connectionService = connectionService ?? throw new System.ArgumentNullException(nameof(connectionService));
        }

        public async Task<bool> GetNextProductionIncrement(DateTime timestamp)
        {
            using (var connection = _connectionService.Connect())
            {
                var parameters = new DynamicParameters();
                // Setting DbType.DateTime2 explicitly overrides Dapper's default DbType.DateTime
                // mapping for DateTime values.
                parameters.Add("@Timestamp", timestamp, DbType.DateTime2, size: 3);

                // The first column of the first row is converted to bool, so a procedure that
                // returns no rows gives false.
                return await connection.ExecuteScalarAsync<bool>("Schedule.GetNextProductionIncrement", parameters, commandType: CommandType.StoredProcedure);
            }
        }

        public async Task<IEnumerable<ScheduledProduction>> GetNextProductionIncrementV2(DateTime startDateTime)
        {
            using (var connection = _connectionService.Connect())
            {
                var parameters = new DynamicParameters();
                // The given start time is sent as the procedure's @Timestamp parameter.
                parameters.Add("@Timestamp", startDateTime, DbType.DateTime2, size: 3);

                // Each result row maps to one ScheduledProduction by column name, and no rows
                // gives an empty sequence.
                return await connection.QueryAsync<ScheduledProduction>("Schedule.GetNextProductionIncrementV2", parameters, commandType: CommandType.StoredProcedure);
            }
        }
    }
}
