/*
 * Holds the update feed location and the polling interval, where UpdateFrequency is in seconds.
 */
namespace RallaRex.Module.Updater.Models
{
    public class UpdaterSettings
    {
        public string UpdateLocation { get; set; } = "https://updates.example/app-bootstrapper-squirrel";
        public int UpdateFrequency { get; set; } = 3600;
    }
}
