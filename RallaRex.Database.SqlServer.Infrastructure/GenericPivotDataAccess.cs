/*
 * Executes any stored procedure named by the caller, with caller-built Dapper parameters, and maps
 * the rows to the requested type. The caller therefore chooses both the procedure and its
 * parameter types. It also reports pivot support through IPivotAware.
 */
namespace RallaRex.Database.SqlServer.Infrastructure
{
    using System;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using Dapper;
    using RallaRex.Database.Interfaces;

    public class GenericPivotDataAccess : IGenericPivotDataAccess, IPivotAware
    {
        private readonly IDbConnectionService _connection;

        public GenericPivotDataAccess(IDbConnectionService connection)
        {
            this._connection = connection ?? throw new ArgumentNullException(nameof(connection));
        }

        /// <summary>
        /// Always true; this class does no pivoting itself and only runs the named procedure.
        /// </summary>
        public bool SupportsPivot => true;

        public async Task<IEnumerable<TModel>> GetAsync<TModel>(string procedureName, DynamicParameters parameters)
        {
            using (var connection = this._connection.Connect())
            {
                return await connection.QueryAsync<TModel>(
                    procedureName,
                    parameters,
                    commandType: System.Data.CommandType.StoredProcedure);
            }
        }
    }
}
