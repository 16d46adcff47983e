/*
 * Exposes the application version, read once from ApplicationConstants at construction, for
 * display in the status bar.
 */
using RallaRex.Interfaces;

namespace RallaRex.View.Infrastructure.ViewModels
{
    public class VersionStatusBarItemViewModel
    {
        public VersionStatusBarItemViewModel()
        {
            Version = ApplicationConstants.Version;
        }

        public string Version { get; }
    }
}
