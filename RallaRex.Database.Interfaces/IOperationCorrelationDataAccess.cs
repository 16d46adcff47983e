/*
 * Declares one generic asynchronous query taking an operation id, a string of area ids, a
 * timestamp range and a row count, returning items of T.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IOperationCorrelationDataAccess
    {
        Task<IEnumerable<T>> GetAsync<T>(short operationId, string areaIds, DateTime startTimestamp, DateTime endTimestamp, short rowCount);
    }
}
