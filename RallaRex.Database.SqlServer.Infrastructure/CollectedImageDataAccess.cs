/*
 * Reads collected-file rows in two ways. One overload looks them up by a string identifier through
 * Report.CollectedImage. The other looks them up by a start/end time window through
 * Report.CollectedImageDetail. Both map rows to CollectedFile with Dapper, on a fresh connection
 * that is disposed after the awaited query completes.
 */
namespace RallaRex.Database.SqlServer.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using Dapper;
    using RallaRex.Database.Interfaces;
    using RallaRex.Database.Interfaces.Model;
    using System.Threading.Tasks;

    public class CollectedImageDataAccess : ICollectedImageDataAccess
    {
        private readonly IDbConnectionService _connectionService;

        public CollectedImageDataAccess(IDbConnectionService connectionService)
        {
            // A null service is rejected here, so every later Connect call has a service to use.
            this._connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
        }

        public async Task<IEnumerable<CollectedFile>> GetTask(
            string identifier)
        {
            using (var connection = this._connectionService.Connect())
            {
                var parameters = new DynamicParameters();
                // Sent as an ANSI (varchar-style) parameter of length 255 rather than Dapper's
                // default Unicode string mapping.
                parameters.Add("@Identifier", identifier, System.Data.DbType.AnsiString, size: 255);

                return await connection.QueryAsync<CollectedFile>(
                    "Report.CollectedImage",
                    parameters,
                    commandType: System.Data.CommandType.StoredProcedure);
            }
        }

        public async Task<IEnumerable<CollectedFile>> GetTask(
            DateTime startTimestamp,
            DateTime endTimestamp)
        {
            using (var connection = this._connectionService.Connect())
            {
                var parameters = new DynamicParameters();
                // DateTime2 is set explicitly rather than left to Dapper's default DateTime
                // mapping, whose SQL datetime type cannot hold dates before 1753.
                parameters.Add("@StartTimestamp", startTimestamp, System.Data.DbType.DateTime2, size: 3);
                parameters.Add("@EndTimestamp", endTimestamp, System.Data.DbType.DateTime2, size: 3);

                return await connection.QueryAsync<CollectedFile>(
                    "Report.CollectedImageDetail",
                    parameters,
                    commandType: System.Data.CommandType.StoredProcedure);
            }
        }
    }
}
