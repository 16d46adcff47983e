/*
 * Runs parameterised SQL against SQL Server through Dapper and opens a fresh SqlConnection from
 * the injected connection string on every call. Each method owns its connection for exactly one
 * command, and disposes it when the awaited result is back. No state is shared between calls apart
 * from the connection-string source. As a result, the methods can be called in any order and
 * concurrently.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Threading.Tasks;

using RallaRex.Database.Interfaces;

using Dapper;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class DbService : IDbService
    {
        private readonly IDbConnectionService _connection;

        public DbService(IDbConnectionService connection)
        {
            // A null connection service fails here in the constructor instead of at the first
            // query.
            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
        }
       
        public async Task<T> SingleOrDefaultAsync<T>(string sql, object parameters = null, CommandType commandType = CommandType.Text)
        {
            // The await must stay inside the using block, or the connection would be disposed
            // before Dapper finishes reading.
            using (var connection = new SqlConnection(_connection.ConnectionString))
            {
                // Dapper's QuerySingleOrDefault yields default(T) for zero rows and throws if the
                // command returns more than one row.
                return await connection.QuerySingleOrDefaultAsync<T>(sql, parameters, commandType: commandType);
            }
        }

        public async Task<IEnumerable<T>> QueryAsync<T>(string sql, object parameters = null, CommandType commandType = CommandType.Text)
        {
            using (var connection = new SqlConnection(_connection.ConnectionString))
            {
                // Dapper buffers the rows by default, so the returned sequence stays readable
                // after the connection is disposed.
                return await connection.QueryAsync<T>(sql, parameters, commandType: commandType);
            }            
        }

        public async Task<int> ExecuteAsync(string sql, object parameters = null, CommandType commandType = CommandType.Text)
        {
            using (var connection = new SqlConnection(_connection.ConnectionString))
            {
                return await connection.ExecuteAsync(sql, parameters, commandType: commandType);
            }
        }
    }
}
