/*
 * Mutable record of one state snapshot for a part at an operation and area, fed into the stream
 * view models.
 */
using System;

namespace RallaRex.Module.Stream
{
    public class Replay
    {
        public int CycleId { get; set; }
        public string OperationName { get; set; }
        public string AreaName { get; set; }
        public string SerialNumber { get; set; }
        public string PartTypeDesc { get; set; }
        public DateTime StateTimestamp { get; set; }
        public string Mode { get; set; }
        public bool PartPresent { get; set; }
        public bool InCycle { get; set; }
        public double ExpectedCycleTime { get; set; }
        public double CycleTime { get; set; }
        public bool OverCycle
        {
            // Derived, not stored: a cycle time of 62.5 against an expected 60 is over cycle,
            // while exactly 60 is not.
            get => CycleTime > ExpectedCycleTime;
        }
        public bool Faulted { get; set; }
        public string FaultDesc { get; set; }
        public bool Blocked { get; set; }
        public bool Starved { get; set; }
        public int Buffer { get; set; }
    }
}
