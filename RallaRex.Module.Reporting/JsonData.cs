/*
 * Row model of a cycle ID, its timestamp and serial number. The ID is hidden from grids and
 * Timestamp is ordered first.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;

namespace RallaRex.Module.Reporting
{
    public class JsonData
    {
        [Browsable(false)]
        public int CycleId { get; set; }

        [Display(Name = "Timestamp", Order = 0)]
        public DateTime CycleTimestamp { get; set; }

        [Display(Name = "Serial Number", Order = 1)]
        public string SerialNumber { get; set; }
    }
}
