/*
 * Defines an async read of Correlation report rows for one area between a start and an end
 * timestamp.
 */
using RallaRex.Database.Interfaces.Model.Report;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RallaRex.Database.Interfaces.Interfaces
{
    public interface ICorrelationDataAccess
    {
        Task<IEnumerable<Correlation>> Execute(short areaId, DateTime startTimestamp, DateTime endTimestamp);
    }
}
