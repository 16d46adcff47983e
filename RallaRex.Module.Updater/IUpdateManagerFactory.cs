/*
 * Hides the creation of Squirrel update managers and the restart of the application behind a
 * replaceable contract.
 */
using Squirrel;

namespace RallaRex.Module.Updater
{
    public interface IUpdateManagerFactory
    {
        IUpdateManager Create();
        void RestartApp();
    }
}
