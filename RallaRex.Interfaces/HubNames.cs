/*
 * String constants naming hubs, the kind of value that IHubClient's hubName parameters accept.
 */
namespace RallaRex.Interfaces
{
	public static class HubNames
	{
		public const string FisWriteHub = "FisWriteHub";
		public const string ForcePositionHub = "ForcePositionHub";
		public const string PollingHub = "PollingHub";
		public const string PolarPlotHub = "PolarPlot";
	}
}
