/*
 * Reports whether the database can be reached by opening a connection and running a trivial query.
 * It answers true or false rather than throwing.
 */
using Dapper;
using RallaRex.Database.Interfaces;
using System;
using System.Threading.Tasks;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class HeartbeatDataAccess : IHeartbeatDataAccess
    {
        private readonly IDbConnectionService _connectionService;

        public HeartbeatDataAccess(IDbConnectionService connectionService)
        {
            _connectionService = connectionService ?? throw new ArgumentNullException(nameof(connectionService));
        }

        public async Task<bool> Heartbeat()
        {
            try
            {
                using (var connection = _connectionService.Connect())
                {
                    var sql = "SELECT @@ServerName AS IsAvailable";

                    // The result is discarded; the only thing checked is that the query ran
                    // without error.
                    await connection.QueryAsync(sql);
                }

                return true;
            }
            catch
            {
                // Any exception, whether from opening the connection or from running the query,
                // becomes false.
                return false;
            }
        }
    }
}
