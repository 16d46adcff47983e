/*
 * Reads routing overrides through Quality.GetRoutingOverride by identifier, and saves one by
 * passing its cycle id and routing status to Core.UpdateCycle. Each call opens its own connection
 * and disposes it when the call ends.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Dapper;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Database.Interfaces.Model.Quality;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class RoutingOverrideDataAccess : IRoutingOverrideDataAccess
    {
        private readonly IDbConnectionService _connection;

        public RoutingOverrideDataAccess(IDbConnectionService connection)
        {
            _connection = connection;
        }
       
        public async Task<IEnumerable<RoutingOverride>> GetTask(string identifier)
        {
            using (var connection = _connection.Connect())
            {
                return await connection.QueryAsync<RoutingOverride>("Quality.GetRoutingOverride", new { Identifier = identifier }, commandType: CommandType.StoredProcedure);
            }
        }

        public async Task SaveTask(RoutingOverride obj)
        {
            using (var connection = _connection.Connect())
            {
                // Parameters are built by hand for two reasons: the procedure expects @CycleStatus
                // while the model names it RoutingCycleStatus, and the database types are fixed
                // here as Int32 and Byte.
                DynamicParameters parameters = new DynamicParameters();

                parameters.Add("@CycleId", obj.CycleId, DbType.Int32);
                parameters.Add("@CycleStatus", obj.RoutingCycleStatus, DbType.Byte);

                await connection.ExecuteAsync("Core.UpdateCycle", parameters, commandType: CommandType.StoredProcedure);
            }
        }
    }
}
