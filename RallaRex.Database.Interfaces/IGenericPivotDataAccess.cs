/*
 * Extends IPivotAware with one asynchronous call that takes a procedure name and Dapper
 * DynamicParameters and returns TModel items.
 */
#region

using System.Collections.Generic;
using System.Threading.Tasks;
using Dapper;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IGenericPivotDataAccess : IPivotAware
    {
        Task<IEnumerable<TModel>> GetAsync<TModel>(string procedureName, DynamicParameters parameters);
    }
}
