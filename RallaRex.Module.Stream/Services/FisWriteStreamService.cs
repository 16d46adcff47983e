/*
 * Exposes FisWriteEntity messages from the "Receive" method of "FisWriteHub" as an observable. The
 * constructor hooks the client's connection-changing event, and each firing builds a new proxy.
 * StreamObservable is null until that event first fires.
 */
using System;
using System.Reactive;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using Serilog;

namespace RallaRex.Module.Stream.Services
{
    public class FisWriteStreamService : IStreamService<FisWriteEntity>
    {
        public FisWriteStreamService(IHubClient hubClient)
        {
            if (hubClient == null)
            {
                throw new ArgumentNullException(nameof(hubClient));
            }

            hubClient.ConnectionChangingEventHandler += ConnectionChangingEventHandler;
        }

        private void ConnectionChangingEventHandler(object sender, EventArgs e)
        {
            // The cast needs the raising object to be an IHubClient; any other sender throws
            // InvalidCastException.
            var client = (IHubClient)sender;

            // Replacing the property does not move existing subscribers onto the new proxy.
            StreamObservable = client.CreateHubProxy<FisWriteEntity>("FisWriteHub", "Receive");
        }

        public IObservable<FisWriteEntity> StreamObservable { get; private set; }
    }

}
