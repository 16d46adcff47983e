/*
 * A disposable service that builds a Transaction from an IP address, a path and a push flag.
 */
using System;

using RallaRex.Interfaces.Models;

namespace RallaRex.Polling.Interfaces
{
    public interface ITransactionFactoryService
        : IDisposable
    {
        Transaction CreateTransaction(string ipAddress, string path, bool push);
    }
}
