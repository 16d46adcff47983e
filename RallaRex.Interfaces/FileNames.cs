/*
 * Constant names of the JSON files holding connection and window settings.
 */
namespace RallaRex.Interfaces
{
	public static class FileNames
	{
		public const string ConnectionSettings = "ConnectionSettings.json";
		public const string WindowSettings = "WindowSettings.json";
	}
}
