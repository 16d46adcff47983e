/*
 * Reads UpdaterSettings once, at construction, through the shared settings service under the
 * UpdaterSettings.json name. It then exposes that object for the lifetime of this singleton.
 */
using RallaRex.Interfaces;
using RallaRex.Module.Updater.Models;

namespace RallaRex.Module.Updater
{
    public class UpdaterSettingsService : IUpdaterSettingsService
    {
        private const string UpdaterSettingsFileName = "UpdaterSettings.json";

        public UpdaterSettingsService(ISettingsService settingsService)
        {
            UpdaterSettings = settingsService.Get<UpdaterSettings>(UpdaterSettingsFileName);
        }

        public virtual UpdaterSettings UpdaterSettings { get; }
    }
}
