/*
 * Defines reads for one area over a start and end timestamp. One is a generic query that also
 * takes a row count. The other returns numeric characteristics, with flags to include secondary,
 * press and rundown kinds.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model.Core;

namespace RallaRex.Database.Interfaces
{
    public interface IPredictiveCorrelationDataAccess
    {
        Task<IEnumerable<T>> GetAsync<T>(short areaId, DateTime startTimestamp, DateTime endTimestamp, short rowCount);
        Task<IEnumerable<NumericStdChar>> GetCharacteristicsAsync(short areaId, DateTime startTimestamp, DateTime endTimestamp, bool includeSecondary, bool includePress, bool includeRundown);
    }
}
