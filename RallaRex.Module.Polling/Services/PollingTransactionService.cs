/*
 * Builds the transaction stream from the hub client when its connection changes. It takes the
 * batches pushed by the hub's Transaction method and flattens them into single transactions.
 * Transactions stays null until the first ConnectionChangingEventHandler event fires.
 */
using System;
using System.Collections.Generic;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using System.Reactive.Linq;
using RallaRex.Module.Polling.Interfaces;

namespace RallaRex.Module.Polling.Services
{
    public class PollingTransactionService : IPollingTransactionService
    {
        public PollingTransactionService(IHubClient hubClient)
        {
            if (hubClient == null)
            {
                throw new ArgumentNullException("hubClient");
            }
            
            hubClient.ConnectionChangingEventHandler += ConnectionChangingEventHandler;
        }

        private void ConnectionChangingEventHandler(object sender, EventArgs e)
        {
            // The sender must be an IHubClient, otherwise this cast throws InvalidCastException.
            var hubClient = (IHubClient) sender;
            Transactions = hubClient
                .CreateHubProxy<IEnumerable<Transaction>>("PollingHub", "Transaction")
                .SelectMany(x => x);
        }

        public IObservable<Transaction> Transactions { get; private set; }
    }
}
