/*
 * Holds mutable statistics for one workflow: totals, good and bad counts for reads, writes and
 * queries, their durations, and a status. Counts and durations are nullable, so null can mean a
 * figure was never set, as distinct from zero.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using RallaRex.Interfaces.Enums;

namespace RallaRex.Interfaces.Models
{
    public class PollingStatsEntity
    {
        [JsonProperty("ID")]
        public string WorkflowGuid { get; set; }

        [JsonProperty("TR")]
        public int? TotalReads { get; set; }

        [JsonProperty("TW")]
        public int? TotalWrites { get; set; }

        [JsonProperty("TQ")]
        public int? TotalQueries { get; set; }

        [JsonProperty("GR")]
        public int? GoodReads { get; set; }

        [JsonProperty("GW")]
        public int? GoodWrites { get; set; }

        [JsonProperty("GQ")]
        public int? GoodQueries { get; set; }

        [JsonProperty("BR")]
        public int? BadReads { get; set; }

        [JsonProperty("BW")]
        public int? BadWrites { get; set; }

        [JsonProperty("BQ")]
        public int? BadQueries { get; set; }

        [JsonProperty("RD")]
        public double? ReadDuration { get; set; }

        [JsonProperty("WD")]
        public double? WriteDuration { get; set; }

        [JsonProperty("QD")]
        public double? QueryDuration { get; set; }

        /// <summary>
        /// StringEnumConverter writes Status as its member name instead of its number, so renaming
        /// an enum member changes the JSON and stops older payloads from reading back.
        /// </summary>
        [JsonProperty("S")]
        [JsonConverter(typeof(StringEnumConverter))]
        public WorkflowStatusEnum Status { get; set; }
    }
}
