/*
 * Defines two queries of the next production increment from a start time. One yields only a bool;
 * the V2 method yields the ScheduledProduction rows.
 */
using RallaRex.Database.Interfaces.Model;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace RallaRex.Database.Interfaces
{
    public interface IScheduleDataService
    {
        Task<bool> GetNextProductionIncrement(DateTime startDateTime);
        Task<IEnumerable<ScheduledProduction>> GetNextProductionIncrementV2(DateTime startDateTime);
    }
}
