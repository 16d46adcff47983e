/*
 * Exposes an observable stream of transactions for subscribers to consume.
 */
using System;
using RallaRex.Interfaces.Models;

namespace RallaRex.Module.Polling.Interfaces
{
    public interface IPollingTransactionService
    {
        IObservable<Transaction> Transactions { get; }
    }
}
