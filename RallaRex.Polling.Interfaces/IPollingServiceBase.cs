/*
 * A startable, stoppable polling service that callers must also dispose.
 */
using System;

namespace RallaRex.Polling.Interfaces
{
    public interface IPollingServiceBase : IDisposable
    {
        void Start();
        void Stop();
    }
}
