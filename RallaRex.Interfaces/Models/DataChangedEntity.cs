/*
 * Pairs an address and tag with a timestamp and a value, immutably, and is marked obsolete. The
 * constructor throws ArgumentNullException, naming the parameter, for a null, empty or whitespace
 * address or tag and for a null value.
 */
using System;
using Newtonsoft.Json;

namespace RallaRex.Interfaces.Models
{
    [Obsolete]
    public class DataChangedEntity
    {
        [JsonConstructor]
        public DataChangedEntity(string ipAddress, string tag, DateTime timestamp, object value)
        {
            if ( string.IsNullOrWhiteSpace(ipAddress) )
            {
                throw new ArgumentNullException(nameof(ipAddress));
            }

            if ( string.IsNullOrWhiteSpace(tag) )
            {
                throw new ArgumentNullException(nameof(tag));
            }

            IpAddress = ipAddress;
            Tag       = tag;
            Timestamp = timestamp;
            // The value check runs after both string checks, so when several arguments are bad the
            // address is reported first.
            Value     = value ?? throw new ArgumentNullException(nameof(value));
        }

        public string IpAddress { get; }

        public string Tag { get; }

        public DateTime Timestamp { get; }

        public object Value { get; }
    }
}
