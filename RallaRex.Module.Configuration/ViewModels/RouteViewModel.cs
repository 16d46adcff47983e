/*
 * Lets routes be edited in a grid. All routes are loaded as RouteViewModelWrapper objects into a
 * cache keyed by RouteId, and three views of that cache are exposed: every row, rows with errors
 * and dirty rows. Blank rows can be added, and dirty rows are saved after an authorization check.
 * The error and dirty views re-filter when a wrapper's HasErrors or IsDirty changes, and together
 * they enable SaveCommand only when something is dirty and nothing has errors. After a save the
 * cache is reloaded from the data access. The cache, its subscriptions and the commands are
 * disposed with the screen's CompositeDisposable.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData;
using DynamicData.Binding;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces;
using RallaRex.Module.Authorization;
using RallaRex.Module.Configuration.ViewModels.Wrappers;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using Prism.Regions;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Configuration.ViewModels
{
    public class RouteViewModel : ReactiveScreen
    {
        #region Members

        private readonly ISimpleDataAccess<Route> _routeDataAccess;

        private readonly SourceCache<RouteViewModelWrapper, short> _routeCache;

        private readonly IAuthorizationService _authorizationService;

        private ReadOnlyObservableCollection<RouteViewModelWrapper> _collection;

        private ReadOnlyObservableCollection<RouteViewModelWrapper> _errorsCollection;

        private ReadOnlyObservableCollection<RouteViewModelWrapper> _dirtyCollection;

        #endregion

        #region Properties


        public ReadOnlyObservableCollection<RouteViewModelWrapper> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }

        public ReadOnlyObservableCollection<RouteViewModelWrapper> ErrorsCollection
        {
            get => _errorsCollection;
            set => this.RaiseAndSetIfChanged(ref _errorsCollection, value);
        }

        public ReadOnlyObservableCollection<RouteViewModelWrapper> DirtyCollection
        {
            get => _dirtyCollection;
            set => this.RaiseAndSetIfChanged(ref _dirtyCollection, value);
        }
        #endregion
        #region Construction

        public RouteViewModel(
            IAuthorizationService authorizationService,
            ISimpleDataAccess<Route> routeDataAccess,
            ILogger logger,
            IDialogService dialogService,
            IDesktopAlertService desktopAlertService) 
            : base("Routes", logger, dialogService, desktopAlertService)
        {
            _authorizationService = authorizationService ?? throw new ArgumentNullException(nameof(authorizationService));
            _routeDataAccess = routeDataAccess ?? throw new ArgumentNullException(nameof(routeDataAccess));

            // Entries are keyed by RouteId, so AddOrUpdate with a key already present replaces
            // that entry. Unsaved rows therefore need the distinct negative keys that Add gives
            // them.
            _routeCache = new SourceCache<RouteViewModelWrapper, short>(s => s.RouteId).DisposeWith(CompositeDisposable);

            // DisposeMany disposes any wrapper that implements IDisposable when it leaves the
            // cache, including on each reload's Clear.
            _routeCache.Connect()
                .ObserveOnDispatcher()
                .Bind(out _collection)
                .DisposeMany()
                .Subscribe()
                .DisposeWith(CompositeDisposable);

            // AutoRefresh re-runs the filter when a wrapper's HasErrors changes, and each change
            // set is mapped to whether any row has errors. The bound list fills only while
            // something subscribes, which here is SaveCommand's can-execute. StartWith(false)
            // gives CombineLatest a value before the first change set arrives.
            var errorsObservable = _routeCache.Connect()
                .AutoRefresh(x => x.HasErrors)
                .Filter(x => x.HasErrors)
                .ObserveOnDispatcher()
                .Bind(out _errorsCollection)
                .Select(x => _errorsCollection.Any())
                .StartWith(false);

            // Works like the error chain but tracks IsDirty, so DirtyCollection holds exactly the
            // rows Save writes.
            var dirtyObservable = _routeCache.Connect()
                .AutoRefresh(x => x.IsDirty)
                .Filter(x => x.IsDirty)
                .ObserveOnDispatcher()
                .Bind(out _dirtyCollection)
                .Select(x => _dirtyCollection.Any())
                .StartWith(false);

            AddCommand = ReactiveCommand.Create(Add).DisposeWith(CompositeDisposable);

            LoadCommand = ReactiveCommand.CreateFromTask(Load).DisposeWith(CompositeDisposable);

            // Save is enabled only when no row has errors and at least one row is dirty. For
            // example, one edited valid row gives true, and adding an error to any row gives
            // false.
            SaveCommand = ReactiveCommand.CreateFromTask(
                    Save,
                    errorsObservable.CombineLatest(
                        dirtyObservable,
                        (errors, dirty) => !errors && dirty))
                .DisposeWith(CompositeDisposable);
        }

        #endregion
        #region Commands comands

        public ReactiveCommand<Unit, Unit> SaveCommand { get; }

        public ReactiveCommand<Unit, Unit> LoadCommand { get; }

        public ReactiveCommand<Unit, Unit> AddCommand { get; }

        #endregion

        #region Database interactions

        private async Task Load()
        {
            SetBusy("Loading...");

            try
            {
                await Loading();
            }
            finally
            {
                RemoveBusy();
            }
        }
        /// <summary>
        /// Clear and AddOrUpdate in one Edit reach the views as a single change. Any unsaved
        /// negative-key rows are dropped.
        /// </summary>
        private async Task Loading()
        {
            var routes = await _routeDataAccess.GetAsync();

            _routeCache.Edit(list =>
            {
                list.Clear();
                list.AddOrUpdate(routes.Select(x => new RouteViewModelWrapper(x)));
            });
        }

        /// <summary>
        /// If authorization is refused, the method returns before writing anything, and the finally
        /// block still clears the busy state. Dirty rows are upserted one after another. The
        /// callback assigns the short that UpsertAsync passes it to that wrapper's RouteId. The
        /// reload then replaces every wrapper with fresh ones from storage.
        /// </summary>
        private async Task Save()
        {
            SetBusy("Saving...");
            try
            {
                if (!await _authorizationService.Authorize())
                    return;

                foreach (var routeViewModel in DirtyCollection)
                {
                    var model = routeViewModel.GetModel();
                    await _routeDataAccess.UpsertAsync<short>(model, s => routeViewModel.RouteId = s);
                }

                //reload
                await Loading();
            }
            finally
            {
                RemoveBusy();
            }
        }
        #endregion

        #region
        /// <summary>
        /// A new wrapper goes in under an id of its own (-1, -2, ...), so a second add before saving
        /// keeps the first one; setting it is no edit.
        /// </summary>
        private void Add()
        {
            var wrapper = new RouteViewModelWrapper();
            using (wrapper.SuppressChangeNotifications())
            {
                // DefaultIfEmpty turns "no negative keys" into 0, so the first added row gets -1.
                // With keys {5, -1, -2} the minimum negative key is -2, giving -3. Positive stored
                // ids are ignored.
                wrapper.RouteId = (short)(_routeCache.Keys.Where(x => x < 0).DefaultIfEmpty().Min() - 1);
            }

            _routeCache.AddOrUpdate(wrapper);
        }

        #endregion
        #region Windows

        protected override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            // Routes are loaded only when initialized is false. Otherwise the current cache,
            // including any unsaved rows, is kept.
            return initialized ? Task.CompletedTask : Load();
        }

        #endregion
    }
}
