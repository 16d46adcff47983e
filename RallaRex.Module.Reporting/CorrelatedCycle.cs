/*
 * Row model that pairs a serial number and timestamp with a span of cycle IDs. Timestamp is
 * ordered before Serial Number, and both ID columns are hidden from grids.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace RallaRex.Module.Reporting
{
    public class CorrelatedCycle
    {
        [Display(Name = "Serial Number", Order = 1)]
        public string SerialNumber { get; set; }

        [Display(Name = "Timestamp", Order = 0)]
        public DateTime Timestamp { get; set; }

        [Browsable(false)]
        public int FirstCycleId { get; set; }

        [Browsable(false)]
        public int LastCycleId { get; set; }
    }
}
