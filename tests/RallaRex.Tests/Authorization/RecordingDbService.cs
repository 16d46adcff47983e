/*
 * Stands in for IDbService in tests. Each method first records the call, which increments Calls
 * and overwrites the last SQL, parameters and command type, then returns a fixed result. Tests can
 * therefore check both how many queries ran and what the last one was.
 */
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces;

namespace RallaRex.Tests.Authorization
{
    /// <summary>
    /// Records the last call instead of reaching SQL Server; a single-row query returns the given row.
    /// </summary>
    internal sealed class RecordingDbService : IDbService
    {
        private readonly object _row;

        public RecordingDbService(object row = null) => _row = row;

        public int Calls { get; private set; }
        public string LastSql { get; private set; }
        public CommandType LastCommandType { get; private set; }
        private object LastParameters { get; set; }

        /// <summary>
        /// Reads a property of the last call's parameters object by reflection; it needs a recorded
        /// call whose parameters have a property of that name, or it throws.
        /// </summary>
        public object Parameter(string name) => LastParameters.GetType().GetProperty(name).GetValue(LastParameters);

        public Task<T> SingleOrDefaultAsync<T>(string sql, object parameters = null, CommandType commandType = CommandType.Text)
        {
            Record(sql, parameters, commandType);
            // Casts the one stored row to whatever T the caller asks for, so T must match the
            // row's type; a null row gives null for a reference type.
            return Task.FromResult((T)_row);
        }

        public Task<IEnumerable<T>> QueryAsync<T>(string sql, object parameters = null, CommandType commandType = CommandType.Text)
        {
            Record(sql, parameters, commandType);
            // Queries always yield no rows, whatever the SQL.
            return Task.FromResult(Enumerable.Empty<T>());
        }

        public Task<int> ExecuteAsync(string sql, object parameters = null, CommandType commandType = CommandType.Text)
        {
            Record(sql, parameters, commandType);
            // Reports one affected row for every command.
            return Task.FromResult(1);
        }

        private void Record(string sql, object parameters, CommandType commandType)
        {
            Calls++;
            LastSql = sql;
            LastParameters = parameters;
            LastCommandType = commandType;
        }
    }
}
