/*
 * Settings object; TestingDefault returns a fresh instance with VerboseLogging false.
 */
namespace RallaRex.Database.Interfaces.Model
{
    public class DatabaseSettings
    {
        public static DatabaseSettings TestingDefault()
        {
            return new DatabaseSettings();
        }

        public bool VerboseLogging { get; set; }
    }
}
