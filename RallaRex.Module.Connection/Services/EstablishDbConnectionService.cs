/*
 * Turns a selected connection view model into a SQL Server connection string, starts the realtime
 * hub connections, and serves both to the rest of the program. EstablishConnection must run before
 * Connect, which otherwise throws, and each call replaces the stored string and hub observable.
 * Subscribers follow those replacements through property change notifications, so they need not
 * resubscribe.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Reactive.Linq;
using RallaRex.Database.Interfaces;
using RallaRex.Interfaces;
using RallaRex.Module.Connection.ViewModels;
using ReactiveUI;

namespace RallaRex.Module.Connection.Services
{
    public class EstablishDbConnectionService : ReactiveObject, IEstablishDbConnectionService, IDbConnectionService, IHubConnectionService
    {
        private readonly IEstablishHubConnectionService _establishHubConnectionService;

        public EstablishDbConnectionService(IEstablishHubConnectionService establishHubConnectionService)
        {
            _establishHubConnectionService = establishHubConnectionService ?? throw new ArgumentNullException(nameof(establishHubConnectionService));

            // Emits the current value on subscription and each later change; the null value held
            // before the first connection is filtered out.
            ConnectionStringObservable = this.WhenAnyValue(x => x.ConnectionString).Where(x => !string.IsNullOrWhiteSpace(x));
            // Switches to whichever hub observable is current, so results come from the latest
            // EstablishConnection call only.
            HubConnectedObservable = this.WhenAnyObservable(x => x.InternalHubConnectedObservable);
        }

        public void EstablishConnection(ConnectionEntityViewModel connection)
        {
            // Null fields become empty strings because the builder's property setters reject null.
            var builder = new SqlConnectionStringBuilder
            {
                ApplicationName = connection.ConnectionName ?? string.Empty,
                DataSource = connection.PrimaryDatabase ?? string.Empty,
                FailoverPartner = connection.FailoverDatabase ?? string.Empty,
                InitialCatalog = connection.Database ?? string.Empty,
                UserID = connection.UserName ?? string.Empty,
                Password = connection.Password ?? string.Empty
            };
            // Set before the hub connections start; an unchanged string raises no notification and
            // so produces no new emission.
            ConnectionString = builder.ConnectionString;
            InternalHubConnectedObservable = _establishHubConnectionService.EstablishConnections(connection.PrimaryRealtime, connection.FailoverRealtime);
        }

        public string ConnectionString
        {
            get => _connectionString;

            private set => this.RaiseAndSetIfChanged(ref _connectionString, value);
        }

        public IObservable<string> ConnectionStringObservable { get; }

        public IObservable<bool> HubConnectedObservable { get; }

        public IObservable<bool> InternalHubConnectedObservable
        {
            get => _internalHubConnectedObservable;
            set => this.RaiseAndSetIfChanged(ref _internalHubConnectedObservable, value);
        }

        public IDbConnection Connect()
        {
            if (string.IsNullOrWhiteSpace(ConnectionString))
                throw new ArgumentNullException(nameof(ConnectionString));

            // Returns a new, unopened connection that the caller must open and dispose.
            return new SqlConnection(ConnectionString);
        }

        private string _connectionString;
        private IObservable<bool> _internalHubConnectedObservable;
    }
}
