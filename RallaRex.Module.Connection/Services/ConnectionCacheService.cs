/*
 * Keeps connection entities in a Guid-keyed reactive cache, seeded at construction from the stored
 * settings files, and publishes them as view models sorted by connection name. Save and Delete
 * write or remove the matching settings file before changing the cache, while Add and Cancel
 * change only the cache, so a new entity stays unstored until Save. Each file name is built from
 * the entity's identifier, which keeps the cache key and the stored file paired.
 */
using System;
using DynamicData;
using DynamicData.Binding;
using RallaRex.Module.Connection.ViewModels;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;

namespace RallaRex.Module.Connection.Services
{
    public class ConnectionCacheService : IConnectionCacheService
    {
        private readonly ISettingsService _settingsService;
        private readonly SourceCache<ConnectionEntity, Guid> _cache;

        public ConnectionCacheService(ISettingsService settingsService)
        {
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));
            _cache = new SourceCache<ConnectionEntity, Guid>(s => s.Identifier);
            var settings = settingsService.GetAll<ConnectionEntity>("*" + ConnectionConstants.FileNameSuffix);
            _cache.AddOrUpdate(settings);

            // Each cache change is mapped to a new view model and kept ordered by name; a batch of
            // more than 100 changes makes the sorter rebuild the whole list instead of applying
            // individual moves.
            CacheObservable = _cache.Connect().Transform(x => new ConnectionEntityViewModel(x)).Sort(SortExpressionComparer<ConnectionEntityViewModel>.Ascending(s => s.ConnectionName), resetThreshold: 100);
        }

        public void Add()
        {
            var entity = new ConnectionEntity();
            Update(entity);
       }

        public void Delete(Guid identifier)
        {
            var fileName = GetFileName(identifier);
            _settingsService.Delete(fileName);
            _cache.RemoveKey(identifier);
        }

        public void Cancel(ConnectionEntity entity)
        {
            // Puts the given entity back into the cache without touching storage, replacing any
            // edited entry that has the same identifier.
            _cache.AddOrUpdate(entity);
        }

        public void Save(ConnectionEntity entity)
        {
            var fileName = GetFileName(entity.Identifier);
            _settingsService.Save(fileName, entity);
            Update(entity);
        }

        public IObservable<ISortedChangeSet<ConnectionEntityViewModel, Guid>> CacheObservable { get; }

        private void Update(ConnectionEntity entity)
        {
            _cache.AddOrUpdate(entity);
        }

        private static string GetFileName(Guid identifier)
        {
            return $"{identifier}{ConnectionConstants.FileNameSuffix}";
        }
    }
}
