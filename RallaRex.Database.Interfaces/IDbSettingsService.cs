/*
 * Declares loading a settings object of type T by app name and saving an object under that name.
 * Both have synchronous and asynchronous forms, and T must have a parameterless constructor.
 */
#region

using System.Threading.Tasks;

#endregion

namespace RallaRex.Database.Interfaces
{
    public interface IDbSettingsService
    {
        T Get<T>(string appName) where T : new();
        Task<T> GetAsync<T>(string appName) where T : new();
        void Save(string appName, object obj);
        Task SaveAsync(string appName, object obj);
    }
}
