/*
 * Carries database connection settings as get-only properties. The parameterless constructor keeps
 * the initializer values, gives each instance a new Identifier, and leaves PrimaryRealtime and
 * FailoverRealtime null and both flags false. The JsonConstructor lets Newtonsoft.Json rebuild an
 * instance from serialized data, because get-only properties can only be set there.
 */
using System;
using Newtonsoft.Json;

namespace RallaRex.Interfaces.Models
{
    public class ConnectionEntity
    {
        public Guid Identifier { get; } = Guid.NewGuid();
        public string ConnectionName { get; } = "Data Stream";
        public string Server { get; } = "localhost";
        public string FailoverServer { get; } = "localhost";
        public string Database { get; } = "DataStream";
        public string UserName { get; } = "DataStreamApp";
        public string Password { get; } = "<PASSWORD>";

        public ConnectionEntity() { }

        [JsonConstructor]
        public ConnectionEntity(Guid identifier, string connectionName, string server, string primaryRealtime, string failoverServer,
                                string failoverRealtime, string database, string userName, string password, bool verboseLogging, bool autoSelect)
        {
            // Every property is overwritten here, so the initializer values apply only to the
            // parameterless constructor; a field absent from the JSON arrives as its parameter
            // type's default, not as the initializer value.
            Identifier = identifier;
            ConnectionName = connectionName;
            Server = server;
            PrimaryRealtime = primaryRealtime;
            FailoverServer = failoverServer;
            FailoverRealtime = failoverRealtime;
            Database = database;
            UserName = userName;
            Password = password;
            VerboseLogging = verboseLogging;
            AutoSelect = autoSelect;
        }

        public string PrimaryRealtime { get; }
        public string FailoverRealtime { get; }
        public bool VerboseLogging { get; }
        public bool AutoSelect { get; }
    }
}
