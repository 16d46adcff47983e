/*
 * Numeric result with high and low limits, a cycle count and a status byte derived from the accept
 * and reject flags.
 */
namespace RallaRex.Database.Interfaces.Model
{
    public class NumericLimitData
    {
        public string StdCharName { get; set; }
        public bool AcceptStatus { get; set; }
        public bool RejectStatus { get; set; }

        /// <summary>
        /// Reject wins: 'X' whenever RejectStatus is set, 'A' only for accept without reject, and
        /// 'I' when both are false.
        /// </summary>
        public byte CharStatus => AcceptStatus && !RejectStatus ? (byte)'A' : RejectStatus ? (byte)'X' : (byte)'I';

        public int CycleCount { get; set; }
        public double HighLimit { get; set; }
        public double LowLimit { get; set; }
        public double Result { get; set; }
    }
}
