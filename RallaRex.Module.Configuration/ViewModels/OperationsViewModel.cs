/*
 * Lets the user edit a list of operations and the areas under each one, then save them. Loading
 * reads hierarchy rows, groups them into one OperationViewModel per operation and puts them in a
 * keyed cache. A SeqOrder-sorted Collection and filtered error and dirty collections are all
 * derived from that cache. The error and dirty state decide whether SaveCommand is enabled. Save
 * checks authorization, writes operations in two passes and then their areas, then reloads from
 * storage.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData.Binding;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Interfaces;
using RallaRex.Module.Authorization;
using RallaRex.Module.Configuration.ViewModels.Wrappers;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using ReactiveUI;
using Serilog;
using DynamicData;

namespace RallaRex.Module.Configuration.ViewModels
{
    public class OperationsViewModel : ReactiveScreen
    {
        private readonly IAuthorizationService _authorizationService;
        private readonly ISimpleGetDataAccess<OperationHierarchy> _dataAccess;
        private readonly ISimpleDataAccess<Operation> _operationDataAccess;
        private readonly ISimpleDataAccess<Area> _areaDataAccess;

        /// <summary>
        /// Only Loading and Add change the cache; Collection, ErrorsCollection and DirtyCollection
        /// are all derived from it.
        /// </summary>
        private readonly SourceCache<OperationViewModel, short> _cache;
        private ReadOnlyObservableCollection<OperationViewModel> _collection;
        private ReadOnlyObservableCollection<OperationViewModel> _errorsCollection;
        private ReadOnlyObservableCollection<OperationViewModel> _dirtyCollection;

        public OperationsViewModel(IAuthorizationService authorizationService, ISimpleGetDataAccess<OperationHierarchy> dataAccess, ISimpleDataAccess<Operation> operationDataAccess, ISimpleDataAccess<Area> areaDataAccess, ILogger logger, IDialogService dialogService, IDesktopAlertService desktopAlertService) : base("Operations", logger, dialogService, desktopAlertService)
        {
            _authorizationService = authorizationService ?? throw new ArgumentNullException(nameof(authorizationService));
            _dataAccess = dataAccess ?? throw new ArgumentNullException(nameof(dataAccess));
            _operationDataAccess = operationDataAccess ?? throw new ArgumentNullException(nameof(operationDataAccess));
            _areaDataAccess = areaDataAccess ?? throw new ArgumentNullException(nameof(areaDataAccess));

            // Keyed by OperationId; each unsaved row has an id of its own (-1, -2, ...), so a second
            // Add before saving keeps the first.
            _cache = new SourceCache<OperationViewModel, short>(o => o.OperationId).DisposeWith(CompositeDisposable);

            var connect = _cache.Connect();

            // DisposeMany disposes rows that are removed from the cache, such as those cleared by
            // Loading, when they are disposable.
            connect
                .Sort(SortExpressionComparer<OperationViewModel>.Ascending(x => x.SeqOrder))
                .Bind(out _collection)
                .DisposeMany()
                .Subscribe()
                .DisposeWith(CompositeDisposable);

            // AutoRefresh reruns the filter whenever a row's HasErrors changes, so the filtered
            // collection follows edits and not just adds and removes.
            var errors = connect.AutoRefresh(x => x.HasErrors).Filter(x => x.HasErrors).Bind(out _errorsCollection).Select(x => _errorsCollection.Any());

            // The Return gives a starting value, so the CombineLatest calls below can emit before
            // any change set arrives.
            var total = errors.Merge(Observable.Return(_errorsCollection.Any()));

            var dirty = connect.AutoRefresh(x => x.IsDirty).Filter(x => x.IsDirty).Bind(out _dirtyCollection).Select(x => _dirtyCollection.Any());

            var totalDirty = dirty.Merge(Observable.Return(_dirtyCollection.Any()));

            // TrueForAny is true while at least one row's ErrorsObservable last reported true;
            // that result is ORed with the filtered-collection state.
            var errorsObservable = connect.TrueForAny(x => x.ErrorsObservable, b => b).CombineLatest(total, (errors1, errors2) => errors1 || errors2);
            var dirtyObservable = connect.TrueForAny(x => x.DirtyObservable, b => b).CombineLatest(totalDirty, (dirty1, dirty2) => dirty1 || dirty2);

            AddCommand = ReactiveCommand.Create(Add).DisposeWith(CompositeDisposable);
            LoadCommand = ReactiveCommand.CreateFromTask(Load).DisposeWith(CompositeDisposable);

            // Save is enabled only when no row has errors and at least one row is dirty. For
            // example, one dirty row with no errors enables it, but any row with errors disables
            // it.
            SaveCommand = ReactiveCommand.CreateFromTask(Save, errorsObservable.CombineLatest(dirtyObservable, (errors, dirty) => !errors && dirty)).DisposeWith(CompositeDisposable);
        }

        public ReactiveCommand<Unit, Unit> SaveCommand { get; }

        private async Task Save()
        {
            SetBusy("Saving...");

            try
            {
                // When authorization fails, nothing is written and the finally block still clears
                // the busy state.
                if (!await _authorizationService.Authorize()) return;

                // Records each model's SeqOrder before the first pass overwrites it, so the second
                // pass can restore it; ToList fixes the set of rows for both passes.
                var pending = (from x in Collection let model = x.GetModel() select new { ViewModel = x, Model = model, OriginalSeqOrder = model.SeqOrder }).ToList();

                foreach (var item in pending)
                {
                    // Two-pass write: first stores every row at SeqOrder shifted down by 32768 so it
                    // cannot collide with another row's current SeqOrder while orders are being
                    // swapped, then, once all rows are shifted, restores the real values. Example:
                    // SeqOrder 3 is written as -32765, then as 3. Wraps for negative SeqOrder values.
                    item.Model.SeqOrder = (short)(-32768 + item.OriginalSeqOrder);
                    // The callback copies the id returned by the upsert into the view model and the
                    // model, so a new row gets its stored id before the second upsert.
                    await _operationDataAccess.UpsertAsync(item.Model, (short s) => item.ViewModel.OperationId = item.Model.OperationId = s);
                }

                // By now every row holds a shifted order, so writing back each real value cannot
                // clash with another row's old one.
                foreach (var item in pending)
                {
                    item.Model.SeqOrder = item.OriginalSeqOrder;

                    // The model already received its id in the first pass, so only the view model
                    // is updated here.
                    await _operationDataAccess.UpsertAsync(item.Model, (short s) => item.ViewModel.OperationId = s);
                }

                // Areas are written after operations so each area takes its parent's stored id
                // rather than the negative temporary id a new operation starts with.
                foreach (var operationViewModel in Collection)
                {
                    foreach (var areaViewModel in operationViewModel.Children)
                    {
                        // Set before GetModel so the area model carries the parent id.
                        areaViewModel.OperationId = operationViewModel.OperationId;
                        var area = areaViewModel.GetModel();
                        await _areaDataAccess.UpsertAsync(area, (short s) => areaViewModel.AreaId = s);
                    }
                }

                // Rebuilds every row from stored data, replacing the edited view models and their
                // temporary ids.
                await Loading();
            } finally
            {
                RemoveBusy();
            }
        }

        public ReactiveCommand<Unit, Unit> LoadCommand { get; }

        public ReactiveCommand<Unit, Unit> AddCommand { get; }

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
        /// Has no busy handling of its own; Load and Save wrap it in SetBusy and RemoveBusy.
        /// </summary>
        private async Task Loading()
        {
            var operations = await _dataAccess.GetAsync();
            // Each hierarchy row pairs an operation with one area. Grouping on the operation's
            // fields gives one view model per operation, and rows whose Area is null are dropped.
            // For example, rows (1,A), (1,B) and (2,null) give operation 1 with areas A and B, and
            // operation 2 with none.
            var operationViewModels = operations.GroupBy(x => new {x.OperationId, x.Operation.OperationName, x.Operation.OperationDesc, x.Operation.SeqOrder}).Select(x => new OperationViewModel(x.Key.OperationId, x.Key.OperationName, x.Key.OperationDesc, x.Key.SeqOrder, x.Where(y => y.Area != null).Select(y => y.Area)));

            // Clear and AddOrUpdate run inside one Edit, so subscribers get a single change set.
            _cache.Edit(list =>
            {
                list.Clear();
                list.AddOrUpdate(operationViewModels);
            });
        }

        private void Add()
        {
            // DefaultIfEmpty yields 0 when no key is negative, so the first new row gets -1. With
            // -1 and -2 already present, the minimum is -2 and the next row gets -3.
            var model = new OperationViewModel(-1) { OperationId = (short)(_cache.Keys.Where(x => x < 0).DefaultIfEmpty().Min() - 1) };
            _cache.AddOrUpdate(model);
        }

        /// <summary>
        /// Loads only on the first navigation; later navigations keep the current rows, including
        /// unsaved edits.
        /// </summary>
        protected override Task OnNavigatedTo(Prism.Regions.NavigationContext navigationContext, bool initialized) => initialized ? Task.CompletedTask : Load();

        public ReadOnlyObservableCollection<OperationViewModel> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }

        public ReadOnlyObservableCollection<OperationViewModel> ErrorsCollection
        {
            get => _errorsCollection;
            set => this.RaiseAndSetIfChanged(ref _errorsCollection, value);
        }

        public ReadOnlyObservableCollection<OperationViewModel> DirtyCollection
        {
            get => _dirtyCollection;
            set => this.RaiseAndSetIfChanged(ref _dirtyCollection, value);
        }
    }
}
