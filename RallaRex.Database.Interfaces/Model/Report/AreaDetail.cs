/*
 * Report row joining a cycle's area, part, serial number, timestamp and status with one
 * characteristic's limits and value. The characteristic fields are nullable.
 */
using System;

namespace RallaRex.Database.Interfaces.Model.Report
{
    public class AreaDetail
    {
        public int CycleId { get; set; }
        public string AreaDesc { get; set; }
        public string PartDesc { get; set; }
        public string SerialNumber { get; set; }
        public DateTime CycleTimestamp { get; set; }
        public char CycleStatus { get; set; }

        public string StdCharDesc { get; set; }
        public char? CharStatus { get; set; }
        public decimal? HighLimitValue { get; set; }
        /// <summary>
        /// QualityValue is text, while the limits beside it are nullable decimals and the precision
        /// is a nullable byte.
        /// </summary>
        public string QualityValue { get; set; }
        public decimal? LowLimitValue { get; set; }
        public byte? StdCharPrecision { get; set; }
    }
}
