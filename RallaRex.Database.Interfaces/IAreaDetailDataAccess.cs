/*
 * Declares one asynchronous query that returns AreaDetail rows for a single area id between a
 * start and an end timestamp.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model.Report;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IAreaDetailDataAccess
    {
        Task<IEnumerable<AreaDetail>> Execute(short areaId, DateTime startTimestamp, DateTime endTimestamp);
    }
}
