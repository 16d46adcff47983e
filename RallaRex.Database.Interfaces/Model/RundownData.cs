/*
 * Torque and angle limits and results for one rundown of a named characteristic. The name and
 * rundown number are fixed by the constructor; everything else is settable.
 */
namespace RallaRex.Database.Interfaces.Model
{
    public class RundownData
    {
        public RundownData(string stdCharName, byte rundownNumber)
        {
            StdCharName = stdCharName;
            RundownNumber = rundownNumber;
        }

        public string StdCharName { get; }
        public byte RundownNumber { get; }
        public bool AcceptStatus { get; set; }
        public bool RejectStatus { get; set; }

        /// <summary>
        /// 'A' only when accepted and not rejected, 'X' whenever rejected, and otherwise 'I'.
        /// </summary>
        public byte CharStatus => AcceptStatus && !RejectStatus ? (byte)'A' : RejectStatus ? (byte)'X' : (byte)'I';

        public byte ProgramNumber { get; set; }
        public byte CycleCount { get; set; }
        public double TorqueHighLimit { get; set; }
        public double TorqueLowLimit { get; set; }
        public double TorqueResult { get; set; }
        public double AngleHighLimit { get; set; }
        public double AngleLowLimit { get; set; }
        public double AngleResult { get; set; }
    }
}
