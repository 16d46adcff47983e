/*
 * Row model of quality counts per area, part type and cycle timestamp. Accept, Reject and
 * In-Process are bytes, so each holds 0 to 255, and the display names label grid columns.
 */
using System;
using System.ComponentModel;

namespace RallaRex.Module.Reporting
{
    public class QualityMetric
    {
        [DisplayName("Area")]
        public string AreaDesc { get; set; }
		
        [DisplayName("Part Type")]
        public string PartDesc { get; set; }

        [DisplayName("Cycle Timestamp")]
        public DateTime CycleTimestamp { get; set; }

        [DisplayName("Accept")]
        public byte Accept { get; set; }

        [DisplayName("Reject")]
        public byte Reject { get; set; }
		
        [DisplayName("In-Process")]
        public byte InProcess { get; set; }
    }
}
