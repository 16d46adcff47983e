/*
 * Builds the polling health stream from the hub client when its connection changes. It takes the
 * batches pushed by the hub's Health method and flattens them into single records. PollingHealth
 * stays null until the first ConnectionChangingEventHandler event fires.
 */
using System;
using System.Collections.Generic;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using System.Reactive.Linq;
using RallaRex.Module.Polling.Interfaces;


namespace RallaRex.Module.Polling.Services
{
    public class PollingHealthService : IPollingHealthService
    {
        public PollingHealthService(IHubClient hubClient)
        {
            if (hubClient == null)
            {
                throw new ArgumentNullException("hubClient");
            }

            hubClient.ConnectionChangingEventHandler += ConnectionChangingEventHandler;
        }

        private void ConnectionChangingEventHandler(object sender, EventArgs e)
        {
            var hubClient = (IHubClient)sender;
            // Each connection change replaces the property with a new stream, so subscribers
            // holding the earlier observable keep it.
            PollingHealth = hubClient
                .CreateHubProxy<IEnumerable<PollingHealth>>("PollingHub", "Health")
                .SelectMany(x => x);
        }

        public IObservable<PollingHealth> PollingHealth { get; private set; }
    }
}
