/*
 * String keys for a report's name, view model, parameter type, parameter dictionary and report
 * type, each equal to its constant's name.
 */
namespace RallaRex.Module.Reporting
{
	public class DynamicReportParameters
	{
		public const string ReportName = "ReportName";

		public const string ReportViewModel = "ReportViewModel";

		public const string ReportParameterType = "ReportParameterType";

		public const string ReportParameterDictionary = "ReportParameterDictionary";

		public const string ReportType = "ReportType";
	}
}
