/*
 * Declares one asynchronous update run against a directory path and server credentials, which
 * passes text messages to messageCallback.
 */
#region

using System;
using System.Threading.Tasks;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IDatabaseUpdater
    {
        Task Update(string directoryPath, string server, string database, string userName, string password, bool upgrade, Action<string> messageCallback);
    }
}
