/*
 * Record of one numeric value for a cycle and characteristic, with serial number, area and
 * characteristic descriptions, and route timestamp. It also carries an optional status, program
 * number, cycle count, and high and low limits. IDataOverrideDataAccess reads and saves it.
 */
#region

using System;
using RallaRex.Database.Interfaces.Enums;

#endregion

// ReSharper disable once CheckNamespace
namespace RallaRex.Database.Interfaces.Model.Quality
{
    public class DataOverride
    {
        public int CycleId { get; set; }
        public string SerialNumber { get; set; }
        public string AreaDesc { get; set; }
        public short StdCharId { get; set; }
        public string StdCharDesc { get; set; }
        public DateTime RouteTimestamp { get; set; }
        public CharStatus? CharStatus { get; set; }
        public byte? ProgramNumber { get; set; }
        public byte? CycleCount { get; set; }
        public decimal? HighLimitValue { get; set; }
        public decimal NumericValue { get; set; }
        public decimal? LowLimitValue { get; set; }
    }
}
