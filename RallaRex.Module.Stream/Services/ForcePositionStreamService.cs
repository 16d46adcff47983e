/*
 * Exposes ForcePositionEntity readings from the "Receive" method of "ForcePositionHub" as an
 * observable. The stream is rebuilt on every connection-changing event of the hub client given to
 * the constructor. Before the first such event, StreamObservable holds null.
 */
using System;
using System.Reactive;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using Serilog;

namespace RallaRex.Module.Stream.Services
{
    public class ForcePositionStreamService : IStreamService<ForcePositionEntity>
    {
        public ForcePositionStreamService(IHubClient hubClient)
        {
            if (hubClient == null)
            {
                throw new ArgumentNullException(nameof(hubClient));
            }

            hubClient.ConnectionChangingEventHandler += ConnectionChangingEventHandler;
        }

        private void ConnectionChangingEventHandler(object sender, EventArgs e)
        {
            var client = (IHubClient)sender;

            // Subscribers that read the earlier value keep that earlier sequence.
            StreamObservable = client.CreateHubProxy<ForcePositionEntity>("ForcePositionHub", "Receive");
        }

        public IObservable<ForcePositionEntity> StreamObservable { get; private set; }
    }

}
