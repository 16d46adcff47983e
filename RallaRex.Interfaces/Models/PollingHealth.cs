/*
 * Holds immutable per-address counts of transactions and errors, built by Newtonsoft.Json through
 * the annotated constructor and written under the keys IP, T and E.
 */
using Newtonsoft.Json;

namespace RallaRex.Interfaces.Models
{
    public class PollingHealth
    {
        [JsonProperty("IP")]
        public string IpAddress { get; }
        [JsonProperty("T")]
        public long Transactions { get; }
        [JsonProperty("E")]
        public long Errors { get; }

        [JsonConstructor]
        public PollingHealth(string ipAddress, long transactions, long errors)
        {
            this.IpAddress = ipAddress;
            this.Transactions = transactions;
            this.Errors = errors;
        }
    }
}
