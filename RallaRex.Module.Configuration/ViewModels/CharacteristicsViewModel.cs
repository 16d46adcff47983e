/*
 * Lists text and numeric standard characteristics together, adds new ones and saves the changes.
 * Every row lives in one SourceList, from which three bound collections are derived: all rows,
 * rows with errors, and dirty rows. The error and dirty streams decide whether SaveCommand can
 * run. Save authorizes first, then upserts each dirty row through the data access that matches its
 * model type, then reloads everything. Loading happens on the first navigation and whenever
 * LoadCommand runs.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using DynamicData;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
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
    /// <summary>
    /// Standard characteristic editor for text and numeric characteristics. Save writes only dirty
    /// entries, and only when none has errors.
    /// </summary>
    public class CharacteristicsViewModel : ReactiveScreen
    {
        #region Members

        private readonly ISimpleDataAccess<TextStdChar> _textDataAccess;

        private readonly ISimpleDataAccess<NumericStdChar> _numericDataAccess;

        /// <summary>
        /// The only place rows are stored. Collection, ErrorsCollection and DirtyCollection are
        /// views built from its change sets.
        /// </summary>
        private readonly SourceList<StdCharViewModel> _stdCharList;

        private readonly IAuthorizationService _authorizationService;

        /// <summary>
        /// Assigned by Bind in the constructor rather than through the property setter. The same
        /// holds for the errors and dirty collections.
        /// </summary>
        private ReadOnlyObservableCollection<StdCharViewModel> _collection;

        private ReadOnlyObservableCollection<StdCharViewModel> _errorsCollection;

        private ReadOnlyObservableCollection<StdCharViewModel> _dirtyCollection;

        #endregion

        #region Properties

        public ReadOnlyObservableCollection<StdCharViewModel> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }

        public ReadOnlyObservableCollection<StdCharViewModel> ErrorsCollection
        {
            get => _errorsCollection;
            set => this.RaiseAndSetIfChanged(ref _errorsCollection, value);
        }

        public ReadOnlyObservableCollection<StdCharViewModel> DirtyCollection
        {
            get => _dirtyCollection;
            set => this.RaiseAndSetIfChanged(ref _dirtyCollection, value);
        }

        #endregion

        #region Construction

        public CharacteristicsViewModel(
            IAuthorizationService authorizationService,
            ISimpleDataAccess<TextStdChar> textDataAccess,
            ISimpleDataAccess<NumericStdChar> numericDataAccess,
            ILogger logger,
            IDialogService dialogService,
            IDesktopAlertService desktopAlertService)
            : base("Characteristics", logger, dialogService, desktopAlertService)
        {
            _authorizationService = authorizationService ?? throw new ArgumentNullException(nameof(authorizationService));
            _textDataAccess = textDataAccess ?? throw new ArgumentNullException(nameof(textDataAccess));
            _numericDataAccess = numericDataAccess ?? throw new ArgumentNullException(nameof(numericDataAccess));

            // Text and numeric ids come from different tables, so the rows are kept in a list
            // rather than a cache keyed by StdCharId.
            _stdCharList = new SourceList<StdCharViewModel>().DisposeWith(CompositeDisposable);

            // ObserveOnDispatcher comes before Bind, so the bound collection changes on the UI
            // thread. DisposeMany disposes each removed row that is disposable, such as every old
            // row when Loading clears the list.
            _stdCharList.Connect()
                .ObserveOnDispatcher()
                .Bind(out _collection)
                .DisposeMany()
                .Subscribe()
                .DisposeWith(CompositeDisposable);

            // AutoRefresh re-runs the filter when a row's HasErrors changes, so rows move in and
            // out of ErrorsCollection while being edited. Each change set then becomes a single
            // "any errors" flag. StartWith(false) gives CombineLatest a first value before any
            // change set arrives.
            var errorsObservable = _stdCharList.Connect()
                .AutoRefresh(x => x.HasErrors)
                .Filter(x => x.HasErrors)
                .ObserveOnDispatcher()
                .Bind(out _errorsCollection)
                .Select(x => _errorsCollection.Any())
                .StartWith(false);

            // Same pattern as the errors stream, driven by IsDirty. Example: one edited row with
            // no errors gives errors false and dirty true, so Save is enabled.
            var dirtyObservable = _stdCharList.Connect()
                .AutoRefresh(x => x.IsDirty)
                .Filter(x => x.IsDirty)
                .ObserveOnDispatcher()
                .Bind(out _dirtyCollection)
                .Select(x => _dirtyCollection.Any())
                .StartWith(false);

            // New rows carry no database id until a save writes one back. Add validates them
            // before they join the list.
            AddTextCommand = ReactiveCommand.Create(() => Add(new StdCharViewModel(new TextStdChar()))).DisposeWith(CompositeDisposable);

            AddNumericCommand = ReactiveCommand.Create(() => Add(new StdCharViewModel(new NumericStdChar()))).DisposeWith(CompositeDisposable);

            LoadCommand = ReactiveCommand.CreateFromTask(Load).DisposeWith(CompositeDisposable);

            // Save is enabled only when no characteristic has errors and at least one is dirty.
            SaveCommand = ReactiveCommand.CreateFromTask(
                    Save,
                    errorsObservable.CombineLatest(
                        dirtyObservable,
                        (errors, dirty) => !errors && dirty))
                .DisposeWith(CompositeDisposable);
        }

        #endregion

        #region Commands

        public ReactiveCommand<Unit, Unit> SaveCommand { get; }

        public ReactiveCommand<Unit, Unit> LoadCommand { get; }

        public ReactiveCommand<Unit, Unit> AddTextCommand { get; }

        public ReactiveCommand<Unit, Unit> AddNumericCommand { get; }

        #endregion

        #region Database interactions

        private async Task Load()
        {
            // RemoveBusy sits in a finally block, so the busy indicator clears even when a query
            // throws.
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

        private async Task Loading()
        {
            // Both queries complete before the list is touched, so a failure in either leaves the
            // current rows untouched.
            var textStdChars = await _textDataAccess.GetAsync();
            var numericStdChars = await _numericDataAccess.GetAsync();

            // Edit applies the Clear and both AddRange calls as one change set, so the bound views
            // update once rather than showing an empty list first.
            _stdCharList.Edit(list =>
            {
                list.Clear();
                list.AddRange(textStdChars.Select(x => new StdCharViewModel(x)));
                list.AddRange(numericStdChars.Select(x => new StdCharViewModel(x)));
            });
        }

        private async Task Save()
        {
            SetBusy("Saving...");
            try
            {
                // When authorization is refused, nothing is written, and the finally block still
                // clears the busy indicator.
                if (!await _authorizationService.Authorize())
                    return;

                // The model's runtime type picks the table: the text data access would also
                // accept a numeric record.
                foreach (var stdCharViewModel in DirtyCollection.ToList())
                {
                    // DirtyCollection is copied first, so changes it undergoes while the upserts
                    // are awaited do not affect the loop. Each upsert's callback stores the id it
                    // receives in the row's StdCharId.
                    var model = stdCharViewModel.GetModel();
                    if (model is NumericStdChar numericStdChar)
                        await _numericDataAccess.UpsertAsync<short>(numericStdChar, id => stdCharViewModel.StdCharId = id);
                    else
                        await _textDataAccess.UpsertAsync<short>(model, id => stdCharViewModel.StdCharId = id);
                }

                //reload
                await Loading();
            }
            finally
            {
                // If an upsert throws, the loop stops and the reload is skipped, but the busy
                // indicator is still cleared.
                RemoveBusy();
            }
        }

        #endregion

        #region Add

        /// <summary>
        /// A new characteristic is validated at once so its empty required fields count as errors.
        /// </summary>
        private void Add(StdCharViewModel stdCharViewModel)
        {
            stdCharViewModel.ValidateProperties();
            // Validation has already run when the row joins the source list, so it enters
            // ErrorsCollection on arrival.
            _stdCharList.Add(stdCharViewModel);
        }

        #endregion

        #region Windows

        protected override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            // Load runs only when initialized is false. Otherwise navigating here leaves the
            // current rows and their unsaved edits as they are.
            return initialized ? Task.CompletedTask : Load();
        }

        #endregion
    }
}
