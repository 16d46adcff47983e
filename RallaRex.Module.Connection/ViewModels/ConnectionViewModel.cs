/*
 * Shows the cached connection profiles in a bindable list and runs add, delete, save, cancel and
 * connect through the cache and connection services. The cache's change stream is marshalled to
 * the dispatcher and bound into a read-only collection, and the commands act on whichever item is
 * in SelectedItem. Every command except Add and Close is enabled only while an item is selected.
 * Connect and Close both end in Leave, which reactivates the view that was active in the shell
 * region when this view model was built and removes every ConnectionView from that region.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using DynamicData;
using Prism.Regions;
using RallaRex.Module.Connection.Views;
using ReactiveUI;

namespace RallaRex.Module.Connection.ViewModels
{
    /// <summary>
    /// Lists the saved connection profiles for editing and establishes the selected one.
    /// </summary>
    public class ConnectionViewModel : ReactiveObject
    {
        private const string ShellRegion = "ShellRegion";
        private readonly IRegionManager _regionManager;
        private readonly object _returnView;
        private readonly ReadOnlyObservableCollection<ConnectionEntityViewModel> _collection;
        private ConnectionEntityViewModel _selectedItem;

        public ConnectionViewModel(IConnectionCacheService connectionCacheService,
            IEstablishDbConnectionService establishDbConnectionService,
            IRegionManager regionManager)
        {
            // Neither service is stored in a field; both are captured only by the command lambdas
            // below, so they are checked here instead.
            if (connectionCacheService == null)
            {
                throw new ArgumentNullException(nameof(connectionCacheService));
            }

            if (establishDbConnectionService == null)
            {
                throw new ArgumentNullException(nameof(establishDbConnectionService));
            }

            _regionManager = regionManager ?? throw new ArgumentNullException(nameof(regionManager));

            // Navigation builds this screen before activating it, so the active shell view is the
            // one it was opened from (the sign-in view while nobody is signed in).
            _returnView = regionManager.Regions[ShellRegion].ActiveViews.FirstOrDefault();

            // ObserveOnDispatcher makes the bound collection change on the UI thread; Subscribe is
            // what starts the pipeline, and without it the collection would stay empty.
            connectionCacheService.CacheObservable
                .ObserveOnDispatcher()
                .Bind(out _collection)
                .Subscribe();

            // Emits true whenever SelectedItem is non-null; Delete, Save, Cancel and Connect
            // cannot execute while it is false.
            var hasSelection = this.WhenAnyValue(x => x.SelectedItem).Select(x => x != null);

            AddCommand = ReactiveCommand.Create(connectionCacheService.Add);
            DeleteCommand = ReactiveCommand.Create(() => connectionCacheService.Delete(SelectedItem.Identifier), hasSelection);
            // Save passes a newly built entity holding the edits, while Cancel below passes the
            // untouched original.
            SaveCommand = ReactiveCommand.Create(() => connectionCacheService.Save(SelectedItem.GetModel()), hasSelection);
            CancelCommand = ReactiveCommand.Create(() => connectionCacheService.Cancel(SelectedItem.Entity), hasSelection);
            // Leave runs only after EstablishConnection returns; if that call throws, the screen
            // stays open.
            ConnectCommand = ReactiveCommand.Create(() =>
            {
                establishDbConnectionService.EstablishConnection(SelectedItem);
                Leave();
            }, hasSelection);
            // Always enabled; returns to the previous view without connecting.
            CloseCommand = ReactiveCommand.Create(Leave);
        }

        public ReadOnlyObservableCollection<ConnectionEntityViewModel> Collection => _collection;

        public ConnectionEntityViewModel SelectedItem
        {
            get => _selectedItem;
            set => this.RaiseAndSetIfChanged(ref _selectedItem, value);
        }

        public ReactiveCommand<Unit, Unit> AddCommand { get; }

        public ReactiveCommand<Unit, Unit> DeleteCommand { get; }

        public ReactiveCommand<Unit, Unit> SaveCommand { get; }

        public ReactiveCommand<Unit, Unit> CancelCommand { get; }

        public ReactiveCommand<Unit, Unit> ConnectCommand { get; }

        public ReactiveCommand<Unit, Unit> CloseCommand { get; }

        /// <summary>
        /// Brings back the view this screen was opened from and removes this screen from the shell region.
        /// </summary>
        private void Leave()
        {
            // Leave reads the region again on each call instead of keeping the instance it had at
            // construction.
            var region = _regionManager.Regions[ShellRegion];
            // The captured view is reactivated only if it is still in the region; it is null when
            // the region had no active view at construction.
            if (_returnView != null && region.Views.Contains(_returnView))
            {
                region.Activate(_returnView);
            }

            // ToList takes a snapshot first, because removing views while enumerating region.Views
            // would change the collection being iterated; every ConnectionView in the region is
            // removed, not only this one.
            foreach (var view in region.Views.OfType<ConnectionView>().ToList())
            {
                region.Remove(view);
            }
        }
    }
}
