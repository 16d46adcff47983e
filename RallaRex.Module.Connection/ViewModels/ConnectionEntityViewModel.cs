/*
 * Copies every field of a ConnectionEntity into its own backing fields when built, lets the editor
 * change them through properties that raise change notifications, and builds a new entity from the
 * current values whenever GetModel is called. Edits never write back into the source entity, so
 * the object in Entity still holds the values it had when this wrapper was made. Every entity
 * built by GetModel carries the same Identifier as the source, because Identifier is read once in
 * the constructor and has no setter.
 */
using System;
using RallaRex.Interfaces.Models;
using RallaRex.View.Interfaces;
using ReactiveUI;

namespace RallaRex.Module.Connection.ViewModels
{
    /// <summary>
    /// Editable copy of one connection profile. The entity's Server and FailoverServer are shown as
    /// PrimaryDatabase and FailoverDatabase; the entity itself is kept so that Cancel can restore it.
    /// </summary>
    public class ConnectionEntityViewModel : ReactiveObject, IModelWrapper<ConnectionEntity>
    {
        private string _connectionName;
        private string _primaryDatabase;
        private string _failoverDatabase;
        private string _database;
        private string _userName;
        private string _password;
        private string _primaryRealtime;
        private string _failoverRealtime;
        private bool _verboseLogging;
        private bool _autoSelect;

        public ConnectionEntityViewModel(ConnectionEntity entity)
        {
            // A null entity throws here, before any field is read, so the wrapper never exists
            // half-filled.
            Entity = entity ?? throw new ArgumentNullException(nameof(entity));
            Identifier = entity.Identifier;
            _connectionName = entity.ConnectionName;
            _primaryDatabase = entity.Server;
            _failoverDatabase = entity.FailoverServer;
            _database = entity.Database;
            _userName = entity.UserName;
            _password = entity.Password;
            _primaryRealtime = entity.PrimaryRealtime;
            _failoverRealtime = entity.FailoverRealtime;
            _verboseLogging = entity.VerboseLogging;
            _autoSelect = entity.AutoSelect;
        }

        /// <summary>
        /// The entity this item was built from.
        /// </summary>
        public ConnectionEntity Entity { get; }

        /// <summary>
        /// Fixed at construction, so editing cannot change which profile a saved model refers to.
        /// </summary>
        public Guid Identifier { get; }

        public string ConnectionName
        {
            get => _connectionName;
            // RaiseAndSetIfChanged raises a change notification only when the new value differs
            // from the stored one, so setting the same name again notifies nothing; every editable
            // property below behaves the same way.
            set => this.RaiseAndSetIfChanged(ref _connectionName, value);
        }

        public string PrimaryDatabase
        {
            get => _primaryDatabase;
            set => this.RaiseAndSetIfChanged(ref _primaryDatabase, value);
        }

        public string FailoverDatabase
        {
            get => _failoverDatabase;
            set => this.RaiseAndSetIfChanged(ref _failoverDatabase, value);
        }

        public string Database
        {
            get => _database;
            set => this.RaiseAndSetIfChanged(ref _database, value);
        }

        public string UserName
        {
            get => _userName;
            set => this.RaiseAndSetIfChanged(ref _userName, value);
        }

        public string Password
        {
            get => _password;
            set => this.RaiseAndSetIfChanged(ref _password, value);
        }

        public string PrimaryRealtime
        {
            get => _primaryRealtime;
            set => this.RaiseAndSetIfChanged(ref _primaryRealtime, value);
        }

        public string FailoverRealtime
        {
            get => _failoverRealtime;
            set => this.RaiseAndSetIfChanged(ref _failoverRealtime, value);
        }

        public bool VerboseLogging
        {
            get => _verboseLogging;
            set => this.RaiseAndSetIfChanged(ref _verboseLogging, value);
        }

        public bool AutoSelect
        {
            get => _autoSelect;
            set => this.RaiseAndSetIfChanged(ref _autoSelect, value);
        }

        /// <summary>
        /// Each call builds a new entity from the current property values; calling it twice gives
        /// two distinct objects with equal contents.
        /// </summary>
        public ConnectionEntity GetModel()
        {
            // The arguments are positional and mostly strings, so their order must match the
            // entity constructor exactly: swapping PrimaryRealtime and FailoverDatabase, for
            // example, would still compile but store each value in the other's field.
            return new ConnectionEntity(Identifier, ConnectionName, PrimaryDatabase, PrimaryRealtime, FailoverDatabase,
                FailoverRealtime, Database, UserName, Password, VerboseLogging, AutoSelect);
        }
    }
}
