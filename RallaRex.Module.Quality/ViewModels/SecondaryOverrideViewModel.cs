/*
 * Shows pairings between standard characteristics and serial numbers kept in a numeric store and a
 * text store, and lets the user create ("marriage") or remove ("divorce") them. Records from both
 * stores fill two keyed caches, whose changes are merged into wrappers, sorted into Collection and
 * reduced to distinct name/description pairs in StdCharsCollection. Selecting a row copies its
 * name, value and serial number into editable properties, which drive navigation of two status
 * regions and enable the marriage command. Marriage always writes a text record, adds a numeric
 * one when the value parses as a decimal, then reloads everything. Divorce deletes records and
 * drops the key from the caches without reloading.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces;
using RallaRex.Module.Authorization;
using RallaRex.Module.Quality.ViewModels.Wrappers;
using RallaRex.Module.Quality.Views;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;

using Prism.Regions;

using ReactiveUI;
using Serilog;
using DynamicData;
using DynamicData.Binding;

namespace RallaRex.Module.Quality.ViewModels
{
    public class SecondaryOverrideViewModel : ReactiveScreen
    {
        #region Private variables

        private readonly IAuthorizationService _authorizationService;
        private readonly ISimpleDataAccess<NumericStdCharSerialNumber> _numericDataAccess;
        private readonly ISimpleDataAccess<TextStdCharSerialNumber> _textDataAccess;

        /// <summary>
        /// Both caches are keyed by each record's CacheId, so a later AddOrUpdate with the same id
        /// replaces the earlier entry.
        /// </summary>
        private readonly SourceCache<NumericStdCharSerialNumber, short> _numericCache;
        private readonly SourceCache<TextStdCharSerialNumber, short> _textCache;

        #endregion

        #region Public Properties

        private ReadOnlyObservableCollection<SecondaryOverrideViewModelWrapper> _collection;
        private ReadOnlyObservableCollection<CharacteristicViewModelWrapper> _stdCharsCollection;

        private string _stdCharName;
        private string _stdCharDesc;
        private string _stdCharValue;
        private string _serialNumber;


        private SecondaryOverrideViewModelWrapper _selectedItem;

        #endregion

        #region Constructor

        public SecondaryOverrideViewModel(IAuthorizationService authorizationService, ISimpleDataAccess<NumericStdCharSerialNumber> numericDataAccess, ISimpleDataAccess<TextStdCharSerialNumber> textDataAccess, ILogger logger, IDialogService dialogService, IDesktopAlertService desktopAlertService)
            : base("Marriage / Divorce", logger, dialogService, desktopAlertService)
        {
            _authorizationService = authorizationService ?? throw new ArgumentNullException(nameof(authorizationService));

            _numericDataAccess = numericDataAccess ?? throw new ArgumentNullException(nameof(numericDataAccess));
            _textDataAccess = textDataAccess ?? throw new ArgumentNullException(nameof(textDataAccess));


            _numericCache = new SourceCache<NumericStdCharSerialNumber, short>(x => x.CacheId);
            _textCache = new SourceCache<TextStdCharSerialNumber, short>(s => s.CacheId);

            // Both cache streams are transformed into the same wrapper type and merged, so the two
            // pipelines below see numeric and text rows as one change stream.
            var wrappers = Observable.Merge(
                _numericCache
                    .Connect()
                    .Transform(x => new SecondaryOverrideViewModelWrapper(x)),
                _textCache
                    .Connect()
                    .Transform(x => new SecondaryOverrideViewModelWrapper(x)));

            // Sorting compares StdCharValue as a string, so numeric values order as text, for
            // example "10" before "9". ObserveOnDispatcher moves changes to the UI thread before
            // they reach the bound collection.
            wrappers
                .Sort(SortExpressionComparer<SecondaryOverrideViewModelWrapper>.Ascending(x => x.StdCharValue)
                    .ThenByAscending(x => x.StdCharDesc))
                .ObserveOnDispatcher()
                .Bind(out _collection)
                .DisposeMany()
                .Subscribe()
                .DisposeWith(CompositeDisposable);

            // DistinctValues keys on an anonymous type, which compares by value, so many rows
            // sharing a name and description yield one characteristic entry, removed only when the
            // last such row goes.
            wrappers
                .DistinctValues(x => new { x.StdCharName, x.StdCharDesc })
                .Transform(x => new CharacteristicViewModelWrapper(x.StdCharName, x.StdCharDesc))
                .ObserveOnDispatcher()
                .Bind(out _stdCharsCollection)
                .DisposeMany()
                .Subscribe()
                .DisposeWith(CompositeDisposable);

            LoadCommand = ReactiveCommand.CreateFromTask(Load)
                .DisposeWith(CompositeDisposable);

            // Shows the status view for the given serial number in the serial-number region. When
            // RegionManager is null nothing happens.
            NavigateSerialNumberCommand = ReactiveCommand.Create<string>(s =>
                {
                    var parameters = new NavigationParameters { { nameof(IdentifierStatusViewModel.Identifier), s } };
                    RegionManager?.RequestNavigate("SerialNumberStatusRegion", new Uri(typeof(IdentifierStatusView).FullName, UriKind.Relative), parameters);
                }).DisposeWith(CompositeDisposable);

            // WhenAnyValue emits the current value at once and on every change, so clearing
            // SerialNumber to null also triggers a navigation.
            this.WhenAnyValue(x => x.SerialNumber)
                .InvokeCommand(NavigateSerialNumberCommand)
                .DisposeWith(CompositeDisposable);

            // The tuple's first element, the name, is ignored. Only the value is passed as the
            // identifier to the value region.
            NavigateCharacteristicCommand = ReactiveCommand.Create<(string, string)>(tuple =>
                {
                    (var _, var identifierVal) = tuple;
                    var parameters = new NavigationParameters { { nameof(IdentifierStatusViewModel.Identifier), identifierVal } };
                    RegionManager?.RequestNavigate("ValueStatusRegion", new Uri(typeof(IdentifierStatusView).FullName, UriKind.Relative), parameters);
                }).DisposeWith(CompositeDisposable);

            // Two selectors without a combiner yield a (name, value) tuple, matching the command's
            // input type.
            this.WhenAnyValue(x => x.StdCharName, x => x.StdCharValue)
                .InvokeCommand(NavigateCharacteristicCommand)
                .DisposeWith(CompositeDisposable);

            // Acts on the wrapper passed as the command parameter, not on the edit properties, so
            // a row can be divorced without being selected.
            DivorceCommand = ReactiveCommand.CreateFromTask<SecondaryOverrideViewModelWrapper>(Divorce);

            // Enabled only while name, value and serial number are all non-blank. Selecting a row
            // fills all three, and clearing the selection nulls them and disables the command.
            MarriageCommand = ReactiveCommand.CreateFromTask(Marriage,
                this.WhenAnyValue(
                    x => x.StdCharName,
                    x => x.StdCharValue,
                    x => x.SerialNumber,
                    (name, val, sn) =>
                        !string.IsNullOrWhiteSpace(name) &&
                        !string.IsNullOrWhiteSpace(val) &&
                        !string.IsNullOrWhiteSpace(sn)));

            // StdCharDesc is not copied from the selection. A null selection clears all three
            // fields.
            this.WhenAnyValue(x => x.SelectedItem)
                .Subscribe(x =>
                {
                    StdCharName = x?.StdCharName;
                    StdCharValue = x?.StdCharValue;
                    SerialNumber = x?.SerialNumber;
                })
                .DisposeWith(CompositeDisposable);
        }

        #endregion

        #region Commands

        public ReactiveCommand<SecondaryOverrideViewModelWrapper, Unit> DivorceCommand { get; }

        private async Task Divorce(SecondaryOverrideViewModelWrapper viewModel)
        {
            try
            {
                SetBusy("Waiting for user response...");

                var result = DialogService.ConfirmDialog($"Confirm Divorce", "Are you sure you want to divorce '" + viewModel.StdCharDesc + " (" + viewModel.StdCharValue + ")' to '" + viewModel.SerialNumber + "'?", "Yes", "No");

                // Any result other than true ends the method. The finally block still clears the
                // busy state.
                if (result != true)
                    return;

                SetBusy("Divorcing...");

                // Only a decimal point is allowed, with no sign, thousands separator or
                // surrounding whitespace. "12.5" parses, but "-1" or "1,000" do not, so those rows
                // go only through the text deletion below.
                if (decimal.TryParse(viewModel.StdCharValue, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out decimal val))
                {
                    var numericStdChar = new NumericStdCharSerialNumber
                    {
                        CacheId = viewModel.CacheId,
                        StdCharName = viewModel.StdCharName,
                        StdCharDesc = viewModel.StdCharDesc,
                        StdCharValue = val,
                        SerialNumber = viewModel.SerialNumber
                    };

                    // The numeric cache entry is removed only after the delete completes. If the
                    // delete throws, the cache keeps the row.
                    await _numericDataAccess.DeleteAsync<object>(numericStdChar, _ => { });

                    _numericCache.RemoveKey(viewModel.CacheId);
                }

                // The text deletion runs for every row, numeric or not.
                var textStdChar = new TextStdCharSerialNumber
                {
                    CacheId = viewModel.CacheId,
                    StdCharName = viewModel.StdCharName,
                    StdCharDesc = viewModel.StdCharDesc,
                    StdCharValue = viewModel.StdCharValue,
                    SerialNumber = viewModel.SerialNumber
                };

                await _textDataAccess.DeleteAsync<object>(textStdChar, _ => { });

                _textCache.RemoveKey(viewModel.CacheId);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error Divorcing Secondary Data...");
                // Rethrowing lets the command report the failure through its exception stream
                // after logging.
                throw;
            }
            finally
            {
                RemoveBusy();
            }
        }

        public ReactiveCommand<Unit, Unit> MarriageCommand { get; }

        /// <summary>
        /// Builds records from the edit properties. It sets no CacheId or StdCharDesc, so keys come
        /// back only from the reload at the end.
        /// </summary>
        private async Task Marriage()
        {
            try
            {
                SetBusy("Waiting for user response...");

                var result = DialogService.ConfirmDialog($"Confirm Marriage", "Are you sure you want to marry '" + StdCharName + " (" + StdCharValue + ")' to '" + SerialNumber + "'?", "Yes", "No");

                if (result != true)
                    return;

                SetBusy("Marring...");

                // Uses the same parsing rule as Divorce, so a value stored as numeric here is also
                // deleted as numeric there.
                if (decimal.TryParse(StdCharValue, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out decimal val))
                {
                    var numericStdChar = new NumericStdCharSerialNumber
                    {
                        StdCharName = StdCharName,
                        StdCharValue = val,
                        SerialNumber = SerialNumber
                    };

                    await _numericDataAccess.UpsertAsync<object>(numericStdChar, _ => { });
                }

                var textStdChar = new TextStdCharSerialNumber
                {
                    StdCharName = StdCharName,
                    StdCharValue = StdCharValue,
                    SerialNumber = SerialNumber
                };

                await _textDataAccess.UpsertAsync<object>(textStdChar, _ => { });

                // Calls Loading rather than Load so that no second SetBusy/RemoveBusy pair runs
                // inside this one. The reload also picks up the new rows' CacheIds.
                await Loading();
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error Marring Secondary Data...");
                throw;
            }
            finally
            {
                RemoveBusy();
            }
        }

        public ReactiveCommand<(string, string), Unit> NavigateCharacteristicCommand { get; }

        public ReactiveCommand<string, Unit> NavigateSerialNumberCommand { get; }


        protected override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            // Loads only on the first navigation. Later returns keep the cached rows until
            // LoadCommand runs.
            if (initialized)
                return Task.CompletedTask;

            return Load();
        }

        public ReactiveCommand<Unit, Unit> LoadCommand { get; }


        private async Task Load()
        {
            try
            {
                SetBusy("Loading...");

                await Loading();
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error Loading Secondary Data...");
                throw;
            }
            finally
            {
                RemoveBusy();
            }
        }

        /// <summary>
        /// Refetches both stores and replaces each cache in full. Each Clear and AddOrUpdate sits
        /// in one Edit, so subscribers get a single change set per cache. The numeric cache is
        /// replaced before the text fetch starts, so if that fetch throws, the numeric rows are new
        /// and the text rows stale.
        /// </summary>
        private async Task Loading()
        {
            var numericStdChars = await _numericDataAccess.GetAsync();
            _numericCache.Edit(inner =>
            {
                inner.Clear();
                inner.AddOrUpdate(numericStdChars);
            });

            var textStdChars = await _textDataAccess.GetAsync();
            _textCache.Edit(inner =>
            {
                inner.Clear();
                inner.AddOrUpdate(textStdChars);
            });
        }

        /// <summary>
        /// The field is assigned by Bind in the constructor. It is the sorted, dispatcher-bound
        /// view of every row from both caches.
        /// </summary>
        public ReadOnlyObservableCollection<SecondaryOverrideViewModelWrapper> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }

        /// <summary>
        /// Holds one entry per distinct characteristic name and description found among the loaded
        /// rows.
        /// </summary>
        public ReadOnlyObservableCollection<CharacteristicViewModelWrapper> StdCharsCollection
        {
            get => _stdCharsCollection;
            set => this.RaiseAndSetIfChanged(ref _stdCharsCollection, value);
        }

        public string StdCharName
        {
            get => _stdCharName;
            set => this.RaiseAndSetIfChanged(ref _stdCharName, value);
        }

        public string StdCharDesc
        {
            get => _stdCharDesc;
            set => this.RaiseAndSetIfChanged(ref _stdCharDesc, value);
        }

        /// <summary>
        /// Kept as text so both numeric and text values can be entered. Marriage decides which
        /// stores to write by parsing it.
        /// </summary>
        public string StdCharValue
        {
            get => _stdCharValue;
            set => this.RaiseAndSetIfChanged(ref _stdCharValue, value);
        }

        public string SerialNumber
        {
            get => _serialNumber;
            set => this.RaiseAndSetIfChanged(ref _serialNumber, value);
        }

        /// <summary>
        /// Setting this copies the row's fields into the edit properties through the subscription
        /// in the constructor.
        /// </summary>
        public SecondaryOverrideViewModelWrapper SelectedItem
        {
            get => _selectedItem;
            set => this.RaiseAndSetIfChanged(ref _selectedItem, value);
        }

        #endregion
    }
}
