// Stand-in for Akavache: objects stored per (type, key) as JSON files in a per-user folder named after
// BlobCache.ApplicationName; every call returns an observable of exactly one value.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using Newtonsoft.Json;

namespace Akavache
{
    public interface IBlobCache : IDisposable
    {
    }

    public interface ISecureBlobCache : IBlobCache
    {
    }

    public static class BlobCache
    {
        private static readonly object Gate = new object();
        private static string _applicationName = "Akavache";
        private static JsonFileCache _userAccount;
        private static JsonFileCache _secure;

        /// <summary>
        /// Names the folder the caches live in; set it before the first use of a cache.
        /// </summary>
        public static string ApplicationName
        {
            get { lock (Gate) { return _applicationName; } }
            set { lock (Gate) { _applicationName = value; } }
        }

        public static IBlobCache UserAccount
        {
            get { lock (Gate) { return _userAccount ??= new JsonFileCache(Folder("BlobCache")); } }
        }

        public static ISecureBlobCache Secure
        {
            // Secure writes the same plain JSON files as UserAccount in this stub, whereas
            // Akavache's secure cache encrypts what it stores.
            get { lock (Gate) { return _secure ??= new JsonFileCache(Folder("SecretCache")); } }
        }

        /// <summary>
        /// Writes are made when asked for, so there is nothing left to flush.
        /// </summary>
        public static IObservable<Unit> Shutdown() => Observable.Return(Unit.Default);

        private static string Folder(string name) =>
            Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), _applicationName, name);
    }

    public static class JsonSerializationMixin
    {
        public static IObservable<Unit> InsertObject<T>(this IBlobCache blobCache, string key, T value) =>
            Observable.Start(() => Cache(blobCache).Write(typeof(T), key, value));

        public static IObservable<T> GetOrCreateObject<T>(this IBlobCache blobCache, string key, Func<T> fetchFunc) =>
            Observable.Start(() => Cache(blobCache).GetOrCreate(key, fetchFunc));

        public static IObservable<IEnumerable<T>> GetAllObjects<T>(this IBlobCache blobCache) =>
            Observable.Start(() => Cache(blobCache).ReadAll<T>());

        public static IObservable<Unit> InvalidateObject<T>(this IBlobCache blobCache, string key) =>
            Observable.Start(() => Cache(blobCache).Remove(typeof(T), key));

        /// <summary>
        /// In this stub, any cache not made by BlobCache throws here. Akavache's extension methods
        /// accept any IBlobCache.
        /// </summary>
        private static JsonFileCache Cache(IBlobCache blobCache) =>
            blobCache as JsonFileCache ?? throw new NotSupportedException("Only BlobCache's own caches are supported.");
    }

    /// <summary>
    /// One folder per stored type, one JSON file per key.
    /// </summary>
    internal sealed class JsonFileCache : ISecureBlobCache
    {
        private readonly object _gate = new object();
        private readonly string _folder;

        public JsonFileCache(string folder)
        {
            _folder = folder;
        }

        public void Write(Type type, string key, object value)
        {
            lock (_gate)
            {
                var path = PathOf(type, key);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                File.WriteAllText(path, JsonConvert.SerializeObject(value));
            }
        }

        public T GetOrCreate<T>(string key, Func<T> fetchFunc)
        {
            lock (_gate)
            {
                var path = PathOf(typeof(T), key);
                if (File.Exists(path))
                {
                    return JsonConvert.DeserializeObject<T>(File.ReadAllText(path));
                }

                var value = fetchFunc();
                Write(typeof(T), key, value);
                return value;
            }
        }

        public IEnumerable<T> ReadAll<T>()
        {
            lock (_gate)
            {
                var folder = FolderOf(typeof(T));
                return Directory.Exists(folder)
                    ? Directory.GetFiles(folder, "*.json").Select(f => JsonConvert.DeserializeObject<T>(File.ReadAllText(f))).ToList()
                    : new List<T>();
            }
        }

        public void Remove(Type type, string key)
        {
            lock (_gate)
            {
                File.Delete(PathOf(type, key));
            }
        }

        public void Dispose()
        {
        }

        private string FolderOf(Type type) => Path.Combine(_folder, Uri.EscapeDataString(type.FullName ?? type.Name));

        private string PathOf(Type type, string key) =>
            Path.Combine(FolderOf(type), Uri.EscapeDataString(key ?? throw new ArgumentNullException(nameof(key))) + ".json");
    }
}
