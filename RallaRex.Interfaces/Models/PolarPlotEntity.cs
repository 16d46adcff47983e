/*
 * Holds an immutable summary of readings for one part: average, high and low values, high and low
 * limits, and the readings themselves. Newtonsoft.Json builds it through the annotated constructor
 * and writes it under short keys. It defines no Equals, so instances compare by reference.
 */
using Newtonsoft.Json;

namespace RallaRex.Interfaces.Models
{
    public class PolarPlotEntity
    {
        [JsonConstructor]
        public PolarPlotEntity(string areaName, string serialNumber, string partNumber, double averageValue,
                               double highValue, double lowValue, double highLimit, double lowLimit, double[] values)
        {
            this.AreaName      = areaName;
            this.SerialNumber  = serialNumber;
            this.PartNumber    = partNumber;
            this.AverageValue  = averageValue;
            this.HighValue     = highValue;
            this.LowValue      = lowValue;
            this.HighLimit     = highLimit;
            this.LowLimit      = lowLimit;
            // The array is stored, not copied, so later changes to the caller's array show through
            // Values. Its elements can also be changed despite the get-only property.
            this.Values        = values;
        }

        [JsonProperty("AN")]
        public string AreaName { get; }

        [JsonProperty("SN")]
        public string SerialNumber { get; }

        [JsonProperty("PN")]
        public string PartNumber { get; }

        [JsonProperty("AV")]
        public double AverageValue { get; }

        [JsonProperty("HV")]
        public double HighValue { get; }

        [JsonProperty("LV")]
        public double LowValue { get; }

        [JsonProperty("HL")]
        public double HighLimit { get; }

        [JsonProperty("LL")]
        public double LowLimit { get; }

        [JsonProperty("V")]
        public double[] Values { get; }
    }
}
