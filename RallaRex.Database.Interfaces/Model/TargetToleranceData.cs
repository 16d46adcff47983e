/*
 * Target-and-tolerance result with a cycle count and a status byte derived from the accept and
 * reject flags.
 */
namespace RallaRex.Database.Interfaces.Model
{
    public class TargetToleranceData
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
        public double Target { get; set; }
        public double Tolerance { get; set; }
        public double Result { get; set; }
    }
}
