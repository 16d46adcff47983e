/*
 * Runs ad-hoc Dapper commands and builds simple CRUD SQL by reflecting over a model type. Each
 * call opens its own connection through IDbConnectionService.Connect and disposes it after the
 * awaited command. The T-only members build their text with Columns and then route through
 * QueryAsync or ExecuteAsync.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

using Dapper;

using RallaRex.Database.Interfaces;

namespace RallaRex.Database.SqlServer.Infrastructure
{
    public class GenericDataAccess : IGenericDataAccess
    {
        private readonly IDbConnectionService _connection;

        public GenericDataAccess(IDbConnectionService connection)
        {
            _connection = connection ?? throw new ArgumentNullException(nameof(connection));
        }

        public async Task<IEnumerable<T>> QueryAsync<T>(string sql, object parameters = null, CommandType commandType = CommandType.Text)
        {
            using (IDbConnection connection = _connection.Connect())
            {
                return await connection.QueryAsync<T>(sql, parameters, commandType: commandType);
            }
        }

        /// <summary>
        /// Unlike QueryAsync, this overload defaults to StoredProcedure. That is why the generated
        /// Insert, Update and Delete statements pass CommandType.Text explicitly.
        /// </summary>
        public async Task<int> ExecuteAsync(string sql, object parameters = null, CommandType commandType = CommandType.StoredProcedure)
        {
            using (IDbConnection connection = _connection.Connect())
            {
                return await connection.ExecuteAsync(sql, parameters, commandType: commandType);
            }
        }

        /// <summary>
        /// The T-only members map T to the table named after the type, its public readable
        /// properties to columns and the property named &lt;TypeName&gt;Id to the key.
        /// </summary>
        public async Task<IEnumerable<T>> QueryAsync<T>() where T : class
        {
            // For a type Workflow with properties WorkflowId and Name, this produces "SELECT
            // [WorkflowId], [Name] FROM [Workflow]".
            var sql = $"SELECT {string.Join(", ", Columns<T>().Select(c => $"[{c}]"))} FROM [{typeof(T).Name}]";

            return await QueryAsync<T>(sql);
        }

        public async Task<int> InsertAsync<T>(T obj) where T : class
        {
            var columns = Columns<T>();
            // The key column is included too, so for Workflow this gives "INSERT INTO [Workflow]
            // ([WorkflowId], [Name]) VALUES (@WorkflowId, @Name)". Dapper fills each @ parameter
            // from the matching property of obj.
            var sql = $"INSERT INTO [{typeof(T).Name}] ({string.Join(", ", columns.Select(c => $"[{c}]"))}) VALUES ({string.Join(", ", columns.Select(c => $"@{c}"))})";

            return await ExecuteAsync(sql, obj, CommandType.Text);
        }

        public async Task<bool> UpdateAsync<T>(T obj) where T : class
        {
            var key = typeof(T).Name + "Id";
            // The key is left out of the SET list and used only in WHERE. For Workflow this gives
            // "UPDATE [Workflow] SET [Name] = @Name WHERE [WorkflowId] = @WorkflowId".
            var sql = $"UPDATE [{typeof(T).Name}] SET {string.Join(", ", Columns<T>().Where(c => c != key).Select(c => $"[{c}] = @{c}"))} WHERE [{key}] = @{key}";

            // The method returns false when no row has the key, because then zero rows are
            // affected.
            return await ExecuteAsync(sql, obj, CommandType.Text) > 0;
        }

        public async Task<bool> DeleteAsync<T>(T obj) where T : class
        {
            var key = typeof(T).Name + "Id";

            return await ExecuteAsync($"DELETE FROM [{typeof(T).Name}] WHERE [{key}] = @{key}", obj, CommandType.Text) > 0;
        }

        private static List<string> Columns<T>()
        {
            // Indexers are excluded because they need arguments and cannot map to a column.
            return typeof(T).GetProperties().Where(p => p.CanRead && p.GetIndexParameters().Length == 0).Select(p => p.Name).ToList();
        }
    }
}
