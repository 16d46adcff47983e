/*
 * Fetches the JSON text for one cycle by calling the Quality.GetJsonData stored procedure on a
 * connection opened per call.
 */
using System;
using System.Data;
using System.Threading.Tasks;

using Dapper;

using RallaRex.Database.Interfaces;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class JsonDataAccess : IJsonDataAccess
    {
        private readonly IDbConnectionService _connection;

        public JsonDataAccess(IDbConnectionService connection)
        {
            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
        }

        public async Task<string> GetAsync(int cycleId)
        {
            using (IDbConnection connection = _connection.Connect())
            {
                var parameters = new DynamicParameters();
                parameters.Add("@CycleId", cycleId, DbType.Int32);

                // ExecuteScalar reads only the first column of the first row. It returns null when
                // the procedure yields no rows.
                return await connection.ExecuteScalarAsync<string>("Quality.GetJsonData", parameters, commandType: CommandType.StoredProcedure);
            }
        }
    }
}
