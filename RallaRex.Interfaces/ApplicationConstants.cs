/*
 * Holds application-wide values computed once when the type loads: the entry assembly's name, full
 * name and version string, and a Logs folder under FolderNames.ApplicationDataPath.
 */
using System.IO;
using System.Reflection;

namespace RallaRex.Interfaces
{
    public static class ApplicationConstants
    {
        public const string CompanyName = "RallaRex";

        public static readonly string AppName = Assembly.GetEntryAssembly().GetName().Name;

        public static readonly string AppFullName = Assembly.GetEntryAssembly().GetName().FullName;

        public static readonly string Version = Assembly.GetEntryAssembly().GetName().Version.ToString();

        public static readonly string ApplicationLogDataPath = Path.Combine(FolderNames.ApplicationDataPath, "Logs");
    }
}
