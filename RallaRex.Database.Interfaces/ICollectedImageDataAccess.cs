/*
 * Declares two overloads that fetch CollectedFile records asynchronously. One looks them up by a
 * string identifier and the other by a start and end timestamp.
 */
#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Model;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface ICollectedImageDataAccess
    {
        Task<IEnumerable<CollectedFile>> GetTask(string identifier);
        Task<IEnumerable<CollectedFile>> GetTask(DateTime startTimestamp, DateTime endTimestamp);
    }
}
