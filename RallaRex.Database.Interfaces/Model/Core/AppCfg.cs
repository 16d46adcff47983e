/*
 * Holds an application name paired with its parameters, kept as a single string.
 */
namespace RallaRex.Database.Interfaces.Model.Core
{
    public class AppCfg
    {
        public string AppName { get; set; }
        public string AppParameters { get; set; }
    }
}
