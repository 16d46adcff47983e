/*
 * Builds Squirrel UpdateManager instances aimed at the configured update location and forwards
 * restart requests to Squirrel's static restart. The location is checked once in the constructor
 * and cached as a string. Later changes to UpdateLocation on the settings object are therefore
 * never seen.
 */
using Squirrel;
using System;

namespace RallaRex.Module.Updater
{
    public class UpdateManagerFactory : IUpdateManagerFactory
    {
        private readonly string _updatePath;

        /// <summary>
        /// Rejects a missing settings object or a blank UpdateLocation.
        /// </summary>
        public UpdateManagerFactory(IUpdaterSettingsService service)
        {
            if (service == null)
            {
                throw new ArgumentNullException(nameof(service));
            }

            if (service.UpdaterSettings == null)
            {
                throw new ArgumentNullException(nameof(service.UpdaterSettings));
            }

            if (string.IsNullOrWhiteSpace(service.UpdaterSettings.UpdateLocation))
            {
                throw new ArgumentNullException(nameof(service.UpdaterSettings.UpdateLocation));
            }

            _updatePath = service.UpdaterSettings.UpdateLocation;
        }

        public IUpdateManager Create()
        {
            // Each call returns a new manager that the caller owns and must dispose, as
            // UpdaterService does with using.
            return new UpdateManager(_updatePath);
        }

        public void RestartApp()
        {
            UpdateManager.RestartApp();
        }
    }
}
