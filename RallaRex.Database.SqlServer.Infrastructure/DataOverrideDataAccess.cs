/*
 * Reads data overrides through the Quality.GetDataOverride stored procedure for a given
 * identifier, and saves one by appending new rows to three Quality numeric tables. Every call
 * opens its own connection from the injected service and disposes it when the call ends, so an
 * instance holds no open connection between calls.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Quality;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class DataOverrideDataAccess : IDataOverrideDataAccess
    {
        private readonly IDbConnectionService _connection;

        public DataOverrideDataAccess(IDbConnectionService connection)
        {
            _connection = connection;
        }
       
        public async Task<IEnumerable<DataOverride>> GetTask(string identifier)
        {
            using (var connection = _connection.Connect())
            {
                // The query is awaited inside the using block so the connection stays open until
                // Dapper has read all rows.
                return await connection.QueryAsync<DataOverride>("Quality.GetDataOverride", new { Identifier = identifier }, commandType: CommandType.StoredProcedure);
            }
        }

        public async Task SaveTask(DataOverride obj)
        {
            using (var connection = _connection.Connect())
            {
                // The three statements run as one batch, with parameters bound by name from obj's
                // properties. Each statement inserts only when its table already holds a row for
                // the same CycleId and StdCharId, and stamps RouteTimestamp with the server clock.
                // For example, a pair found only in NumericData gains one new row there and none
                // elsewhere.
                await connection.ExecuteAsync(
                    @"INSERT INTO Quality.NumericData (CycleId, StdCharId, RouteTimestamp, NumericValue) SELECT @CycleId, @StdCharId, SYSDATETIME(), @NumericValue WHERE EXISTS (SELECT TOP 1 * FROM Quality.NumericData WHERE CycleId = @CycleId AND StdCharId = @StdCharId);" +
                    @"INSERT INTO Quality.NumericLimitData (CycleId, StdCharId, RouteTimestamp, CharStatus, CycleCount, HighLimitValue, NumericValue, LowLimitValue) SELECT @CycleId, @StdCharId, SYSDATETIME(), @CharStatus, @CycleCount, @HighLimitValue, @NumericValue, @LowLimitValue WHERE EXISTS (SELECT TOP 1 * FROM Quality.NumericLimitData WHERE CycleId = @CycleId AND StdCharId = @StdCharId);" +
                    @"INSERT INTO Quality.NumericProgramLimitData (CycleId, StdCharId, RouteTimestamp, CharStatus, ProgramNumber, CycleCount, HighLimitValue, NumericValue, LowLimitValue) SELECT @CycleId, @StdCharId, SYSDATETIME(), @CharStatus, @ProgramNumber, @CycleCount, @HighLimitValue, @NumericValue, @LowLimitValue WHERE EXISTS (SELECT TOP 1 * FROM Quality.NumericProgramLimitData WHERE CycleId = @CycleId AND StdCharId = @StdCharId);",
                    obj);
            }
        }
    }
}
