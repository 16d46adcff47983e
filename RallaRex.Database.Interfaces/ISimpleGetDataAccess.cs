/*
 * Defines reads of every T, or of rows from caller-given SQL with a parameter object, each in both
 * synchronous and async form.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RallaRex.Database.Interfaces
{
    public interface ISimpleGetDataAccess<T>
    {
        IEnumerable<T> Get();
        Task<IEnumerable<T>> GetAsync();

        IEnumerable<T> Get(string sql, object obj);
        Task<IEnumerable<T>> GetAsync(string sql, object obj);
    }
}
