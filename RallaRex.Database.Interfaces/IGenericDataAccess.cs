/*
 * Declares generic asynchronous data access: typed queries, raw SQL queries and commands, and
 * single-object insert, update and delete restricted to reference types.
 */
#region

using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IGenericDataAccess
    {
        Task<IEnumerable<T>> QueryAsync<T>() where T : class;
        Task<IEnumerable<T>> QueryAsync<T>(string sql, object parameters = null, CommandType commandType = CommandType.Text);
        /// <summary>
        /// Unlike both QueryAsync overloads, this defaults to CommandType.StoredProcedure, so plain
        /// SQL text must pass CommandType.Text explicitly.
        /// </summary>
        Task<int> ExecuteAsync(string sql, object parameters = null, CommandType commandType = CommandType.StoredProcedure);
        Task<int> InsertAsync<T>(T obj) where T : class;
        Task<bool> UpdateAsync<T>(T obj) where T : class;
        Task<bool> DeleteAsync<T>(T obj) where T : class;
    }
}
