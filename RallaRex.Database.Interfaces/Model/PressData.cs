/*
 * Press check result holding force and distance limits and results, plus program number and cycle
 * count as bytes (0 to 255).
 */
namespace RallaRex.Database.Interfaces.Model
{
    public class PressData
    {
        public string StdCharName { get; set; }
        public bool AcceptStatus { get; set; }
        public bool RejectStatus { get; set; }

        /// <summary>
        /// 'A' only when accepted and not rejected, 'X' whenever rejected, and otherwise 'I'.
        /// </summary>
        public byte CharStatus => AcceptStatus && !RejectStatus ? (byte)'A' : RejectStatus ? (byte)'X' : (byte)'I';

        public byte ProgramNumber { get; set; }
        public byte CycleCount { get; set; }
        public double ForceHighLimit { get; set; }
        public double ForceLowLimit { get; set; }
        public double ForceResult { get; set; }
        public double DistanceHighLimit { get; set; }
        public double DistanceLowLimit { get; set; }
        public double DistanceResult { get; set; }
    }
}
