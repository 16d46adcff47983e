/*
 * Declares one asynchronous query that returns Heatmap rows for a HeatmapEnum kind over a time
 * range. It also takes an AggregationEnum and an ignoreCyclesOver double as inputs.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Enums;
using RallaRex.Database.Interfaces.Model;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IHeatmapDataAccess
    {
        Task<IEnumerable<Heatmap>> GetAsync(HeatmapEnum heatmap, DateTime startDateTime, DateTime endDateTime, AggregationEnum aggregation, double ignoreCyclesOver);
    }
}
