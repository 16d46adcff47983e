/*
 * Report row for one characteristic value, carrying the route timestamp, serial number, part and
 * operation descriptions, run numbers, sequence order, and status characters. It also holds a
 * numeric value with optional high and low limits and its precision.
 */
#region

using System;

#endregion

// ReSharper disable once CheckNamespace
namespace RallaRex.Database.Interfaces.Model.Report
{
    public class Correlation
    {
        public DateTime RouteTimestamp { get; set; }
        public string SerialNumber { get; set; }
        public string PartDesc { get; set; }
        public char CycleStatus { get; set; }
        public short RunNumber { get; set; }
        public short RunNumberDesc { get; set; }
        public string OperationDesc { get; set; }
        public short SeqOrder { get; set; }
        public string StdCharName { get; set; }
        /// <summary>
        /// Nullable char, unlike CycleStatus, so a row can carry no characteristic status.
        /// </summary>
        public char? CharStatus { get; set; }
        public decimal? HighLimitValue { get; set; }
        public decimal NumericValue { get; set; }
        public decimal? LowLimitValue { get; set; }
        public byte StdCharPrecision { get; set; }
    }
}
