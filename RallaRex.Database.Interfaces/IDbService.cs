/*
 * Declares three asynchronous SQL helpers that fetch a single row or default, fetch many rows, or
 * execute and return an int. Each takes optional parameters and defaults to CommandType.Text, so a
 * stored procedure call must pass CommandType.StoredProcedure explicitly.
 */
#region

using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IDbService
    {
        Task<T> SingleOrDefaultAsync<T>(string sql, object parameters = null, CommandType commandType = CommandType.Text);
        Task<IEnumerable<T>> QueryAsync<T>(string sql, object parameters = null, CommandType commandType = CommandType.Text);
        Task<int> ExecuteAsync(string sql, object parameters = null, CommandType commandType = CommandType.Text);
    }
}
