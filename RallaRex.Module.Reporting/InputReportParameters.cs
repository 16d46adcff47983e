/*
 * String keys for an area ID and a start and end timestamp, each equal to its name.
 */
namespace RallaRex.Module.Reporting
{
	public class InputReportParameters
	{
		public const string AreaId = "AreaId";
		public const string StartTimestamp = "StartTimestamp";
		public const string EndTimestamp = "EndTimestamp";
	}
}
