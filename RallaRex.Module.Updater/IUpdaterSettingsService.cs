/*
 * Exposes the loaded updater settings to the factory and the service.
 */
using RallaRex.Module.Updater.Models;

namespace RallaRex.Module.Updater
{
    public interface IUpdaterSettingsService
    {
        UpdaterSettings UpdaterSettings { get; }
    }
}
