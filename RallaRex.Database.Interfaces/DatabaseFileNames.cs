namespace RallaRex.Database.Interfaces
{
    /// <summary>
    /// Holds file names for resources loaded by the application.
    /// </summary>
    public class DatabaseFileNames
    {
        /// <summary>
        /// Name of the JSON settings file; changing it changes which file is looked for at load
        /// time.
        /// </summary>
        public const string DatabaseSettingsFileName = "DatabaseGlobalSettings.json";
    }
}
