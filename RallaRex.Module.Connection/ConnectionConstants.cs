/*
 * Holds the file-name suffix that names and finds stored connection settings.
 */
namespace RallaRex.Module.Connection
{
    public static class ConnectionConstants
    {
        public const string FileNameSuffix = "-DbConnection.json";
    }
}
