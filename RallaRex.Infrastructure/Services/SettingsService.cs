/*
 * Stores application settings in two ways. Get, GetAll, Save and Delete read and write JSON files
 * with Newtonsoft.Json in a shared application data directory, each holding a machine-wide named
 * mutex while it touches the files. The async and observable methods use Akavache's static
 * BlobCache instead: the UserAccount cache, or the Secure cache for GetSecureAsync, where
 * GetOrCreateObject supplies and stores a new T for an absent key. The constructor ensures the
 * directory exists, and Dispose shuts down the shared cache.
 */
namespace RallaRex.Infrastructure.Services
{
    using System;
    using System.Threading;
    using Newtonsoft.Json;
    using Serilog;
    using RallaRex.Interfaces;
    using Unity;
    using SystemInterface.IO;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Reactive;
    using System.Reactive.Linq;
    using Akavache;

    /// <summary>
    /// A settings service that persists to the local disk.
    /// </summary>
    public class SettingsService : ISettingsService, IDisposable
    {
        /// <summary>
        /// A named mutex is visible to every process on the machine, so all four file methods block
        /// one another across processes as well as threads.
        /// </summary>
        private const string MutexName = "RallaRex.Infrastructure.SettingsService";
        private readonly ILogger _logger;
        private readonly IDirectory _directory;
        private readonly IFile _file;
        private readonly IPath _path;
        private readonly IJsonSettings _jsonSettings;

        public SettingsService(ILogger logger, IDirectory directory, IFile file, IPath path,
            IJsonSettings jsonSettings)
        {
            // Set before any cache is touched, because Akavache uses the application name to
            // decide where its cache data lives.
            BlobCache.ApplicationName = "RallaRex";

            _logger = logger ?? throw new ArgumentNullException(nameof(logger));
            _directory = directory ?? throw new ArgumentNullException(nameof(directory));
            _file = file ?? throw new ArgumentNullException(nameof(file));
            _path = path ?? throw new ArgumentNullException(nameof(path));
            _jsonSettings = jsonSettings ?? throw new ArgumentNullException(nameof(jsonSettings));

            // On the first run the directory is created here, so the file methods can assume it
            // exists.
            if (_directory.Exists(this.Directory))
            {
                return;
            }

            _logger.Information("Creating application data path directory at: " + this.Directory);

            _directory.CreateDirectory(this.Directory);
        }

        /// <summary>
        /// Gets the directory where settings are saved
        /// </summary>
        public string Directory => FolderNames.SharedApplicationDataPath;

        /// <exception cref="TimeoutException"></exception>
        public T Get<T>(string fileName) where T : new()
        {
            var settingsPath = _path.Combine(this.Directory, fileName);

            // The mutex is opened or created without owning it; ownership is taken by WaitOne
            // below, and disposing the handle at the end of the using block does not release
            // ownership.
            using (var mutex = new Mutex(false, MutexName))
            {
                _logger.Information("Retrieving settings file at: " + settingsPath);

                bool status;

                try
                {
                    // Waits at most 5000 ms and returns false if another holder keeps the mutex
                    // longer.
                    status = mutex.WaitOne(5000, false);
                }
                catch (AbandonedMutexException)
                {
                    // An abandoned mutex, whose owner exited without releasing it, is still
                    // acquired by this thread, so it is treated as a successful wait.
                    status = true;
                }

                if (!status)
                {
                    // Thrown before the try block, so ReleaseMutex is never called for a mutex
                    // this thread does not own.
                    throw new TimeoutException($"Error obtaining {MutexName} mutex.");
                }

                try
                {
                    if (_file.Exists(settingsPath))
                    {
                        _logger.Information("Settings file found at: " + settingsPath);

                        try
                        {
                            return JsonConvert.DeserializeObject<T>(_file.ReadAllText(settingsPath),
                                _jsonSettings.Default);
                        }
                        catch (Exception ex)
                        {
                            // A corrupt or incompatible file yields a fresh default instance, but
                            // the bad file is left on disk, so each later Get fails the same way.
                            _logger.Error(ex, "Couldn't deserialize " + fileName + " for the type " + typeof(T).Name + ".");
                            return new T();
                        }
                    }

                    _logger.Information("Settings file was *not* found at: " + settingsPath);

                    // A missing file is created with default values, so the next Get reads these
                    // values back instead of creating them again.
                    var defaultSettings = new T();

                    this.WriteFile(settingsPath, defaultSettings, _jsonSettings.Default);

                    return defaultSettings;
                }
                finally
                {
                    // Releasing in finally keeps the mutex from being held after a read,
                    // deserialize or write throws; the release must happen on the thread that
                    // acquired it.
                    mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Every file matching the search pattern is deserialized as T. Files that fail are logged
        /// and skipped, so the result can hold fewer items than the number of matches, and it is
        /// empty when nothing matches.
        /// </summary>
        public IEnumerable<T> GetAll<T>(string searchPattern) where T : class
        {
            var directory = this.Directory;

            using (var mutex = new Mutex(false, MutexName))
            {
                _logger.Information("Retrieving settings file(s) at: " + directory);

                bool status;

                try
                {
                    status = mutex.WaitOne(5000, false);
                }
                catch (AbandonedMutexException)
                {
                    status = true;
                }

                if (!status)
                {
                    throw new TimeoutException($"Error obtaining {MutexName} mutex.");
                }

                var @return = new List<T>();

                try
                {
                    foreach (var file in _directory.GetFiles(directory, searchPattern))
                    {
                        try
                        {
                            var deserialized = JsonConvert.DeserializeObject<T>(_file.ReadAllText(file),
                                _jsonSettings.Default);
                            @return.Add(deserialized);
                        }
                        catch (Exception ex)
                        {
                            _logger.Error(ex, "Couldn't deserialize " + file + " for the type " + typeof(T).Name + ".");
                        }
                    }

                    // The list is fully built while the mutex is held, so callers never read files
                    // lazily outside the lock.
                    return @return;
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
        }

        /// <exception cref="TimeoutException"></exception>
        public void Save(string fileName, object obj)
        {
            var settingsPath = _path.Combine(this.Directory, fileName);

            using (var mutex = new Mutex(false, MutexName))
            {
                _logger.Information("Saving settings file to: " + settingsPath);

                bool status;

                try
                {
                    status = mutex.WaitOne(5000, false);
                }
                catch (AbandonedMutexException)
                {
                    status = true;
                }

                if (!status)
                {
                    throw new TimeoutException($"Error obtaining {MutexName} mutex.");
                }

                try
                {
                    // The whole file is replaced with the new JSON; nothing is merged with earlier
                    // contents.
                    this.WriteFile(settingsPath, obj, _jsonSettings.Default);
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// No locking happens here, so callers must already hold the settings mutex; Get and Save
        /// both call this from inside it.
        /// </summary>
        private void WriteFile(string settingsPath, object obj, JsonSerializerSettings settings)
        {
            var jsonSerialized = JsonConvert.SerializeObject(obj, settings);
            _file.WriteAllText(settingsPath, jsonSerialized);
        }

        /// <exception cref="TimeoutException"></exception>
        public void Delete(string fileName)
        {
            var settingsPath = _path.Combine(this.Directory, fileName);

            using (var mutex = new Mutex(false, MutexName))
            {
                _logger.Information("Deleting settings file at: " + settingsPath);

                bool status;

                try
                {
                    status = mutex.WaitOne(5000, false);
                }
                catch (AbandonedMutexException)
                {
                    status = true;
                }

                if (!status)
                {
                    throw new TimeoutException($"Error obtaining {MutexName} mutex.");
                }

                try
                {
                    // Only the file is removed; cached values in BlobCache under the same name are
                    // separate and are not affected.
                    _file.Delete(settingsPath);
                }
                finally
                {
                    mutex.ReleaseMutex();
                }
            }
        }

        /// <summary>
        /// Deletes a key asynchronously.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns>A Unit Task</returns>
        public async Task<Unit> DeleteAsync<T>(string key) => await BlobCache.UserAccount.InvalidateObject<T>(key);

        /// <summary>
        /// Loads a value from cache via an async key stream
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public async Task<T> GetAsync<T>(string key) where T : new() =>
            await BlobCache.UserAccount.GetOrCreateObject(key, () => new T());

        /// <summary>
        /// Returns a list of all T saved to a cache with the T type key
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public async Task<IEnumerable<T>> GetAllAsync<T>() => await BlobCache.UserAccount.GetAllObjects<T>();

        /// <summary>
        /// Loads a keyed value source from the Secure Cache
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public async Task<T> GetSecureAsync<T>(string key) where T : new() =>
            await BlobCache.Secure.GetOrCreateObject(key, () => new T());

        /// <summary>
        /// Retrieve a ISettingsSevices key as an Observable
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public IObservable<T> GetObservable<T>(string key) where T : new() =>
            BlobCache.UserAccount.GetOrCreateObject(key, () => new T());

        /// <summary>
        /// Retrieves a value via ISettingsService Key stream 
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public IObservable<IEnumerable<T>> GetAllObservable<T>() => BlobCache.UserAccount.GetAllObjects<T>();

        /// <summary>
        /// Save a value to an async stream
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public async Task<Unit> SaveAsync<T>(string key, T obj) =>
            await BlobCache.UserAccount.InsertObject(key, obj);

        /// <summary>
        /// BlobCache is static, so disposing any instance shuts the cache down for the whole
        /// process and not only for this service.
        /// </summary>
        public void Dispose()
        {
            // Blocking on Wait lets pending cache writes flush before Dispose returns.
            BlobCache.Shutdown().Wait();
        }
    }
}
