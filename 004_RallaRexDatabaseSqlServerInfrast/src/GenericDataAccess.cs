using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

using Dapper;

using RallaRex.Database.Interfaces;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    /// <summary>
    /// Each call opens its own connection through the connection service and disposes it once the
    /// await completes.
    /// </summary>
    public class GenericDataAccess : IGenericDataAccess
    {
        private readonly IDbConnectionService _connection;

        public GenericDataAccess(IDbConnectionService connection)
        {
            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
        }

        /// <summary>
        /// Defaults to plain SQL text for queries but to stored procedures for writes, so callers
        /// passing text to ExecuteAsync must set the command type.
        /// </summary>
        public async Task<IEnumerable<T>> QueryAsync<T>(string sql, object parameters = null, CommandType commandType = CommandType.Text)
        {
            using (IDbConnection connection = _connection.Connect())
            {
                return await connection.QueryAsync<T>(sql, parameters, commandType: commandType);
            }
        }

        public async Task<int> ExecuteAsync(string sql, object parameters = null, CommandType commandType = CommandType.StoredProcedure)
        {
            using (IDbConnection connection = _connection.Connect())
            {
                return await connection.ExecuteAsync(sql, parameters, commandType: commandType);
            }
        }
    }
}
