using System;
using RallaRex.Interfaces;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;
using ReactiveUI;

namespace RallaRex.View.Infrastructure
{
    /// <inheritdoc />
    public class ScannerCacheService : ReactiveObject, IScannerCacheService
    {
        /// <summary>
        /// The file name to be stored in cache.
        /// </summary>
        private const string FileName = "ScannerSettings.json";

        /// <summary>
        /// The settings service
        /// </summary>
        private readonly ISettingsService _settingsService;

        /// <summary>
        /// The scanner entity
        /// </summary>
        private ScannerEntity _entity;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScannerCacheService"/> class.
        /// </summary>
        /// <param name="settingsService">The settings service.</param>
        /// <exception cref="ArgumentNullException">
        /// settingsService
        /// </exception>
        public ScannerCacheService(ISettingsService settingsService)
        {
            _settingsService = settingsService ?? throw new ArgumentNullException(nameof(settingsService));

            // The stored entity is loaded before the observable is built, so the first subscriber
            // already receives it.
            Entity = _settingsService.Get<ScannerEntity>(FileName);

            // WhenAnyValue emits the current Entity on subscribe and again after each change.
            SettingsObservable = this.WhenAnyValue(x => x.Entity);
        }

        /// <summary>
        /// Gets the settings observable.
        /// </summary>
        /// <value>
        /// The settings observable.
        /// </value>
        public IObservable<ScannerEntity> SettingsObservable { get; }

        /// <summary>
        /// Saves the specified entity.
        /// </summary>
        /// <param name="entity">The entity.</param>
        public void Save(ScannerEntity entity)
        {
            // Saving happens before Entity is updated, so subscribers are notified only after the
            // write. If Save throws, Entity keeps its old value and nothing is emitted.
            _settingsService.Save(FileName, entity);

            Entity = entity;
        }

        /// <summary>
        /// Gets the entity.
        /// </summary>
        /// <value>
        /// The entity.
        /// </value>
        private ScannerEntity Entity
        {
            get => _entity;
            // Nothing is emitted when the new value equals the current one.
            set => this.RaiseAndSetIfChanged(ref _entity, value);
        }
    }
}
