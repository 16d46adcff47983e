/*
 * Turns batches of data-changed entities from a hub into a stream of single entities. The
 * constructor hooks the client's connection-changing event, and each firing replaces
 * StreamObservable with a new proxy. Until the first firing, the property is an empty observable,
 * so subscribers get a sequence that completes at once.
 */
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using Serilog;

namespace RallaRex.Module.Stream.Services
{
    public class DataChangedStreamService : IStreamService<DataChangedEntity>
    {
        public IObservable<DataChangedEntity> StreamObservable { get; private set; } = Observable.Empty<DataChangedEntity>();

        public DataChangedStreamService(IHubClient hubClient)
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

            var stream = client.CreateHubProxy<IEnumerable<DataChangedEntity>>("PollingHub", "DataChanged");
            // Subscriptions already taken from the earlier value stay on that sequence. SelectMany
            // flattens each batch, so a list of three entities becomes three separate
            // notifications.
            StreamObservable = stream.SelectMany(x => x);
        }
    }

}
