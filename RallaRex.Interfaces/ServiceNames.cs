/*
 * Constant service names in pairs, with each RallaRex service name matched by a display name.
 */
namespace RallaRex.Interfaces
{
	public static class ServiceNames
	{
		/// <summary>
		/// The polling, unsolicited, stream-manager and file-manager services each have a name and
		/// a display name.
		/// </summary>
		public const string PollingService = "RallaRex Polling";
		public const string PollingServiceDisplayName = "Data Stream Polling";
		public const string UnsolicitedService = "RallaRex Unsolicited";
		public const string UnsolicitedServiceDisplayName = "Data Stream Unsolicited";
		public const string StreamManagerService = "RallaRex Stream Manager";
		public const string StreamManagerServiceDisplayName = "Data Stream Manager";
		public const string FileServiceName = "RallaRex File Manager";
		public const string FileServiceDisplayName = "Data Stream File Manager";
	}
}
