namespace RallaRex.Infrastructure.Services
{
    using System;
    using System.Reactive.Linq;
    using RallaRex.Interfaces;
    using RallaRex.Interfaces.Models;

    /// <summary>
    /// Starts the hub client on a profile's realtime servers; a profile without a primary
    /// realtime server connects nothing.
    /// </summary>
    public class EstablishHubConnectionService : IEstablishHubConnectionService
    {
        private readonly IHubClient _hubClient;

        public EstablishHubConnectionService(IHubClient hubClient)
        {
            this._hubClient = hubClient ?? throw new ArgumentNullException(nameof(hubClient));
        }

        public IObservable<bool> EstablishConnections(string server, string failoverServer)
        {
            if (string.IsNullOrWhiteSpace(server))
            {
                return Observable.Return(false);
            }

            return this._hubClient.Start(new HubConnectionSettings(server), new HubConnectionSettings(failoverServer));
        }
    }
}
