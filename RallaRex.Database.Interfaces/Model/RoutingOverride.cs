/*
 * Row describing one area operation for a serial number under routing. It holds a nullable cycle
 * id, statuses and timestamps, attempt counters, teardown flags, a reject reason and a sequence
 * order.
 */
using System;
using RallaRex.Database.Interfaces.Enums;

namespace RallaRex.Database.Interfaces.Model
{
    public class RoutingOverride
    {
        public int? CycleId { get; set; }
        public string OperationDesc { get; set; }
        public short AreaId { get; set; }
        public string AreaDesc { get; set; }

        public string SerialNumber { get; set; }
        public string PartNumber { get; set; }
        public string PartDesc { get; set; }

        public RoutingEnforcement RouteEnforcement { get; set; }
        public RoutingCycleStatus? AnalyticsCycleStatus { get; set; }
        /// <summary>
        /// This property has the same name as its enum type, and C# resolves each use by context.
        /// It is separate from AnalyticsCycleStatus, and both may be null.
        /// </summary>
        public RoutingCycleStatus? RoutingCycleStatus { get; set; }
        public DateTime? CycleStartTimestamp { get; set; }
        public DateTime? CycleEndTimestamp { get; set; }
        public int Attempt { get; set; }
        public int AttemptsRemaining { get; set; }

        public bool IsTeardownRoutable { get; set; }
        public bool IsTeardownSkipable { get; set; }
        public string RejectReasonDesc { get; set; }
        public short SeqOrder { get; set; }
    }
}
