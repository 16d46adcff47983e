/*
 * Mirrors a stream of DataChangedEntity records into a bindable collection that holds the latest
 * entity per Tag. Stream items go into a cache with AddOrUpdate. The cache's change set is moved
 * to the dispatcher and bound to the read-only collection. Both subscriptions are disposed with
 * the base class's CompositeDisposable.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Binding;
using RallaRex.Infrastructure;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Stream.ViewModels
{
    public class DataChangedStreamViewModel : ReactiveScreen
    {
        private ReadOnlyObservableCollection<DataChangedEntity> _collection;

        public DataChangedStreamViewModel(
            IStreamService<DataChangedEntity> streamService,
            ILogger logger,
            IDialogService dialogService,
            IDesktopAlertService desktopAlertService)
            : base("Data Visualization", logger, dialogService, desktopAlertService)
        {
            // The cache is keyed by Tag, so a second entity with the same tag replaces the first
            // in place instead of adding a row.
            var cache = new SourceCache<DataChangedEntity, string>(s => s.Tag);

            // Changes are moved to the dispatcher before Bind, because the bound collection is
            // what the view reads. The value 25 is Bind's reset threshold.
            cache.Connect()
                .ObserveOnDispatcher()
                .Bind(out _collection, 25)
                .Subscribe()
                .DisposeWith(CompositeDisposable);
            // Each incoming entity is added, or replaces the one with the same Tag. The bound
            // collection then updates through the pipeline above.
            streamService
                .StreamObservable
                .Subscribe(x => cache.AddOrUpdate(x))
                .DisposeWith(CompositeDisposable);
        }

        public ReadOnlyObservableCollection<DataChangedEntity> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }
    }
}
