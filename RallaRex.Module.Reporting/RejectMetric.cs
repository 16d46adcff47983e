/*
 * Row model of one reject reason with its operation, area, part family, part type and cycle
 * timestamp. Occurence is a byte, so it holds 0 to 255, and the display names label grid columns.
 */
using System;
using System.ComponentModel;

namespace RallaRex.Module.Reporting
{
	public class RejectMetric
	{
		[DisplayName("Operation")]
		public string OperationDesc { get; set; }

		[DisplayName("Area")]
		public string AreaDesc { get; set; }

		[DisplayName("Part Family")]
		public string PartTypeFamilyDesc { get; set; }

		[DisplayName("Part Type")]
		public string PartDesc { get; set; }

		[DisplayName("Cycle Timestamp")]
		public DateTime CycleTimestamp { get; set; }

		[DisplayName("Reject Reason")]
		public string RejectReason { get; set; }

		[DisplayName("Occurence")]
		public byte Occurence { get; set; }
	}
}
