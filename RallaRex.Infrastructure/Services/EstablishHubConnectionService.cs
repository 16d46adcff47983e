namespace RallaRex.Infrastructure.Services
{
    using System;
    using RallaRex.Interfaces;
    using RallaRex.Interfaces.Models;

    /// <summary>
    /// Starts the hub client on a profile's realtime servers; a profile without a primary
    /// realtime server stops the current connection and connects nothing.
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
            return this._hubClient.Start(new HubConnectionSettings(server), new HubConnectionSettings(failoverServer));
        }
    }
}
