/*
 * Runs a teardown screen for one identifier. It loads data overrides, routing override rows and
 * collected images through the data-access services, lets the user release edited routing rows or
 * scrap the assembly, and clears everything on cancel. Identifiers reach LoadCommand when typed,
 * from scanner reads or from the event aggregator. Loading refills the three lists in place; Load
 * calls it, and so does Release from its finally block, so the screen is reloaded after every save
 * attempt. When a routing row's IsDirty changes, later rows that have a cycle take its status, and
 * column visibility flags are read once from a settings file in the constructor.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Reactive.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Media.Imaging;
using Dapper;
using Prism.Events;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Enums;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Database.Interfaces.Model.Quality;
using RallaRex.Interfaces;
using RallaRex.Module.Authorization;
using RallaRex.Module.Teardown.ViewModels.Wrappers;
using RallaRex.Module.Teardown.Views;
using RallaRex.View.Infrastructure;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using ReactiveUI;
using ReactiveUI.Legacy;
using Serilog;
using Telerik.Windows.Data;
using Unit = System.Reactive.Unit;

namespace RallaRex.Module.Teardown.ViewModels
{
    /// <summary>
    /// Screen view model exposed as an IModelWrapper of TeardownSettings; its state is the bound
    /// lists and flags below, and all database work goes through the injected data-access services.
    /// </summary>
    public class TeardownViewModel : ReactiveScreen, IModelWrapper<TeardownSettings>
    {
        #region Fields

        /// <summary>
        /// Name passed to the settings service when the column flags are read in the constructor.
        /// </summary>
        private const string FileName = "TeardownSettings.json";

        private readonly IAuthorizationService _authorizationService;
        private readonly IDataOverrideDataAccess _dataOverrideDataAccess;
        private readonly IRoutingOverrideDataAccess _routingOverrideDataAccess;
        private readonly ICollectedImageDataAccess _imageDataAccess;
        private readonly IGenericDataAccess _dataAccess;

        private string _identifier;
        private bool _isSerialNumberColumnVisible;
        private bool _isOperationColumnVisible;
        private bool _isAreaColumnVisible;
        private bool _isRoutingEnforcementColumnVisible;
        private bool _isCycleStartTimestampColumnVisible;
        private bool _isCycleEndTimestampColumnVisible;
        private bool _isRoutingCycleStatusColumnVisible;
        private bool _isAttemptColumnVisible;
        private bool _isAttemptsRemainingColumnVisible;
        private bool _isRejectReasonColumnVisible;
        /// <summary>
        /// Rows read by the data-override service; BuildSummary groups them by CycleId and filters
        /// on CharStatus.
        /// </summary>
        private ReactiveList<DataOverrideViewModelWrapper> _dataOverride = new ReactiveList<DataOverrideViewModelWrapper>();
        /// <summary>
        /// ChangeTrackingEnabled lets ItemChanged report property changes on individual rows, which
        /// the constructor's status cascade depends on.
        /// </summary>
        private ReactiveList<RoutingOverrideViewModelWrapper> _routingOverride = new ReactiveList<RoutingOverrideViewModelWrapper>
        {
            ChangeTrackingEnabled = true
        };
        private ReactiveList<BitmapImage> _images = new ReactiveList<BitmapImage>();
        /// <summary>
        /// -1 means no image is selected; Loading sets 0 when at least one image was read and -1
        /// otherwise, and Cancel resets it to -1.
        /// </summary>
        private int _currentIndex = -1;

        #endregion

        #region Constructors

        public TeardownViewModel(IAuthorizationService authorizationService, IObservableAggregator eventAggregator, ISettingsService settingsService,
            IDataOverrideDataAccess dataOverrideDataAccess, IRoutingOverrideDataAccess routingOverrideDataAccess, ICollectedImageDataAccess imageDataAccess,
            IScannerService scannerService, IGenericDataAccess dataAccess, ILogger logger, IDialogService dialogService, IDesktopAlertService desktopAlertService)
            : base("Teardown", logger, dialogService, desktopAlertService)
        {
            // eventAggregator and scannerService are only checked, not stored, because they are
            // used just to build the load pipeline at the end of the constructor.
            if (eventAggregator == null) throw new ArgumentNullException(nameof(eventAggregator));
            _authorizationService = authorizationService ?? throw new ArgumentNullException(nameof(authorizationService));
            _dataOverrideDataAccess = dataOverrideDataAccess ?? throw new ArgumentNullException(nameof(dataOverrideDataAccess));
            _routingOverrideDataAccess = routingOverrideDataAccess ?? throw new ArgumentNullException(nameof(routingOverrideDataAccess));
            _imageDataAccess = imageDataAccess ?? throw new ArgumentNullException(nameof(imageDataAccess));
            _dataAccess = dataAccess ?? throw new ArgumentNullException(nameof(dataAccess));
            if (scannerService == null) throw new ArgumentNullException(nameof(scannerService));
            // The flags are copied once at construction; setting them later only raises change
            // notifications.
            var settings = settingsService.Get<TeardownSettings>(FileName);
            IsSerialNumberColumnVisible = settings.IsSerialNumberColumnVisible;
            IsOperationColumnVisible = settings.IsOperationColumnVisible;
            IsAreaColumnVisible = settings.IsAreaColumnVisible;
            IsRoutingEnforcementColumnVisible = settings.IsRoutingEnforcementColumnVisible;
            IsCycleStartTimestampColumnVisible = settings.IsCycleStartTimestampColumnVisible;
            IsCycleEndTimestampColumnVisible = settings.IsCycleEndTimestampColumnVisible;
            IsRoutingCycleStatusColumnVisible = settings.IsRoutingCycleStatusColumnVisible;
            IsAttemptColumnVisible = settings.IsAttemptColumnVisible;
            IsAttemptsRemainingColumnVisible = settings.IsAttemptsRemainingColumnVisible;
            IsRejectReasonColumnVisible = settings.IsRejectReasonColumnVisible;
            
            // Each collection lists the members of one enum for binding.
            RoutingEnforcementCollection = EnumDataSource.FromType<RoutingEnforcement>();
            RoutingCycleStatusCollection = EnumDataSource.FromType<RoutingCycleStatus>();
            CharStatusCollection = EnumDataSource.FromType<CharStatus>();

            // When any row's IsDirty changes, in either direction, rows with a larger SeqOrder
            // that have a CycleId take that row's RoutingCycleStatus. Example: rows with SeqOrder
            // 1, 2 and 3, where row 1 is edited to R and rows 2 and 3 both have cycles, leaves all
            // three at R. The assignments run inside SuppressChangeNotifications, so the list's
            // change notifications are held while the cascade runs.
            RoutingOverride
                .ItemChanged
                .Where(x => x.PropertyName == nameof(RoutingOverrideViewModelWrapper.IsDirty))
                .Subscribe(x =>
                {
                    var senderViewModel = x.Sender;
                    using (RoutingOverride.SuppressChangeNotifications())
                    {
                        // Rows without a CycleId keep their own status, and rows at or before the
                        // sender's SeqOrder are never touched.
                        foreach (var viewModel in RoutingOverride.Where(y => y.SeqOrder > senderViewModel.SeqOrder))
                        {
                            if (viewModel.CycleId.HasValue)
                            {
                                viewModel.RoutingCycleStatus = senderViewModel.RoutingCycleStatus;
                            }
                        }
                    }
                });

            // CanExecute follows Identifier, which the scanner path sets before it executes, so a
            // blank value cannot start a load.
            LoadCommand = ReactiveCommand.CreateFromTask<string>(Load, this.WhenAnyValue(x => x.Identifier).Select(x => !string.IsNullOrWhiteSpace(x)));
            ReleaseCommand = ReactiveCommand.CreateFromTask(Release);
            ScrapCommand = ReactiveCommand.CreateFromTask(Scrap);
            CancelCommand = ReactiveCommand.Create(Cancel);

            // Scanner reads and identifiers published on the event aggregator share one path. They
            // are moved to the dispatcher because Identifier is bound to the UI. A blank or
            // whitespace value is stored but never loaded, and a value that arrives during a load
            // is loaded after it.
            scannerService
                .ParseObservable
                .Merge(eventAggregator.GetEvent<string>())
                .ObserveOnDispatcher()
                .Do(x => { Identifier = x; })
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .Select(x => LoadCommand.Execute(x).Catch(Observable.Empty<Unit>()))
                .Concat()
                .Subscribe();
        }

        #endregion

        #region Commands

        #region Scrap

        private Task Scrap()
        {
            // Picks the cycle to scrap: the row with the latest CycleStartTimestamp among rows
            // that have a cycle, a start time and an AnalyticsCycleStatus other than A or X.
            var viewModel = RoutingOverride
                .Where(x => x.CycleId.HasValue && x.CycleStartTimestamp.HasValue &&
                            x.AnalyticsCycleStatus.HasValue && x.AnalyticsCycleStatus.Value != RoutingCycleStatus.A && x.AnalyticsCycleStatus.Value != RoutingCycleStatus.X)
                .OrderByDescending(x => x.CycleStartTimestamp.Value)
                .FirstOrDefault();

            if (viewModel == null)
            {
                // Fallback when every such row is excluded by its status: the latest started cycle
                // regardless of AnalyticsCycleStatus.
                viewModel = RoutingOverride
                    .Where(x => x.CycleId.HasValue && x.CycleStartTimestamp.HasValue)
                    .OrderByDescending(x => x.CycleStartTimestamp.Value)
                    .FirstOrDefault();
            }

            // No row has both a CycleId and a start time, so there is nothing to scrap and no
            // dialog is shown.
            if (viewModel == null) return Task.CompletedTask;

            // Both dialogs must return true; a No or a closed dialog (null) ends the command
            // without any database change.
            var confirm = DialogService.ConfirmDialog("Scrap Assembly?", "Are you sure you want to scrap this assembly?", "Yes", "No");
            if (!confirm.HasValue || !confirm.Value) return Task.CompletedTask;
            
            var analysisParameters = new Dictionary<string, object>
            {
                { nameof(RoutingOverrideViewModelWrapper.CycleId), viewModel.CycleId }
            };
            // The root cause dialog receives the chosen CycleId under the key "CycleId".
            var rootCauseAddSave = DialogService.ContentDialog("Add Root Cause Analysis", typeof(RootCauseAnalysisView), analysisParameters);
            if (!rootCauseAddSave.HasValue || !rootCauseAddSave.Value) return Task.CompletedTask;

            // Sets the chosen cycle's status to S through Core.UpdateCycle, passed as a byte; the
            // lists are not reloaded by this command.
            var parameters = new DynamicParameters();
            parameters.Add("@CycleId", viewModel.CycleId, DbType.Int32);
            parameters.Add("@CycleStatus", RoutingCycleStatus.S, DbType.Byte);
            return _dataAccess.ExecuteAsync("Core.UpdateCycle", parameters, CommandType.StoredProcedure);
        }

        public ReactiveCommand<Unit, Unit> ScrapCommand { get; }

        #endregion

        #region Release

        [Browsable(false)]
        public ReactiveCommand<Unit, Unit> ReleaseCommand { get; }

        private async Task Release()
        {
            try
            {
                SetBusy("Saving...");

                // Any edited row whose status is not R needs authorization; rows set only to R are
                // released without it.
                if (RoutingOverride.Any(x => x.IsDirty && x.RoutingCycleStatus != RoutingCycleStatus.R))
                {
                    DialogService.AlertDialog("Authorization Required", "The selections made require authorization.");
                    // Returning here still runs the finally block, so a denied authorization
                    // reloads the lists from the database and discards the edits.
                    if (!await _authorizationService.Authorize()) return;
                }

                // The dirty R row with the lowest SeqOrder decides the AreaId used for both the
                // instruction and the preference lookups; with no such row both steps are skipped.
                var firstViewModel = RoutingOverride
                    .OrderBy(x => x.SeqOrder)
                    .FirstOrDefault(x => x.IsDirty && x.RoutingCycleStatus == RoutingCycleStatus.R);
                if (firstViewModel != null)
                {
                    // Instructions
                    var parameters = new DynamicParameters();
                    parameters.Add("@AreaId", firstViewModel.AreaId, direction: ParameterDirection.Input);
                    parameters.Add("@InstructionTypeName", "TEARDOWN", direction: ParameterDirection.Input);
                    // The instruction dialog is shown only when Quality.GetAreaInstruction returns
                    // at least one TEARDOWN instruction for that area; declining it ends the
                    // release before anything is saved.
                    var collection = await _dataAccess.QueryAsync<AreaInstruction>("Quality.GetAreaInstruction", parameters, CommandType.StoredProcedure);
                    if (collection.Any())
                    {
                        var instructionParameters = new Dictionary<string, object>
                        {
                            { "Collection", collection }
                        };
                        var instruction = DialogService.ContentDialog("Confirm Teardown Instructions", typeof(TeardownInstructionView), instructionParameters);
                        if (!instruction.HasValue || !instruction.Value) return;
                    }
                }

                if (firstViewModel != null)
                {
                    // Preferences
                    var parameters = new DynamicParameters();
                    parameters.Add("@AreaId", firstViewModel.AreaId, direction: ParameterDirection.Input);
                    var collection = await _dataAccess.QueryAsync<Area>("Core.GetAreaPreference", parameters, CommandType.StoredProcedure);
                    // A routing preference is asked for only when the area has more than one
                    // preference; with zero or one the release goes on without a dialog.
                    if (collection.Count() > 1)
                    {
                        var preferenceParameters = new Dictionary<string, object>
                        {
                            { nameof(RoutingOverrideViewModelWrapper.CycleId), firstViewModel.CycleId },
                            { "Collection", collection }
                        };
                        var preference = DialogService.ContentDialog("Confirm Routing Preference", typeof(TeardownPreferenceView), preferenceParameters);
                        if (!preference.HasValue || !preference.Value) return;
                    }
                }

                // Every dirty row is handled in list order, whatever its status, once the checks
                // above have passed.
                foreach (var viewModel in RoutingOverride.Where(x => x.IsDirty))
                {
                    if (viewModel.IsSkipAllowed)
                    {
                        var title = "Teardown Release Skip Qualify";
                        var text = $"{viewModel.SerialNumber} qualifies to skip {viewModel.AreaDesc}." + Environment.NewLine + Environment.NewLine +
                            $"If you skip {viewModel.AreaDesc}, {viewModel.SerialNumber} will run the downstream route but receive NOK to Build at {viewModel.AreaDesc}." + Environment.NewLine + Environment.NewLine +
                            "Please ensure you are following the proper teardown procedures before proceeding." + Environment.NewLine + Environment.NewLine +
                            $"Do you want to skip {viewModel.AreaDesc}?";
                        var isConfirmed = DialogService.ConfirmDialog(title, text, "Yes", "No");
                        // Answering Yes skips saving this row; No or a closed dialog falls through
                        // and saves it.
                        if (isConfirmed.HasValue && isConfirmed.Value) continue;
                    }

                    // Rows are saved one at a time, so if a save throws, rows saved before it stay
                    // saved and the exception goes to the catch block.
                    await _routingOverrideDataAccess.SaveTask(viewModel.GetModel());
                }
            }
            catch (Exception e)
            {
                // The exception is logged and rethrown to the command; the finally block still
                // reloads and clears the busy state.
                Logger.Error(e, "Error Saving Teardown...");
                throw;
            }
            finally
            {
                // Reloads using the current Identifier after success, cancel or failure, so dirty
                // flags and statuses come back from the database.
                await Loading(Identifier);
                RemoveBusy();
            }
        }

        #endregion

        #region Cancel

        [Browsable(false)]
        public ReactiveCommand<Unit, Unit> CancelCommand { get; }

        private void Cancel()
        {
            // Blanking Identifier also disables LoadCommand through its CanExecute. The lists are
            // cleared in place rather than replaced, which keeps the constructor's subscription on
            // RoutingOverride.
            Identifier = string.Empty;
            using (RoutingOverride.SuppressChangeNotifications())
            {
                RoutingOverride.Clear();
            }
            using (DataOverride.SuppressChangeNotifications())
            {
                DataOverride.Clear();
            }
            CurrentIndex = -1;
            using (Images.SuppressChangeNotifications())
            {
                Images.Clear();
            }
        }

        #endregion

        #region Load

        [Browsable(false)]
        public IEnumerable<EnumMemberViewModel> CharStatusCollection { get; }

        [Browsable(false)]
        public IEnumerable<EnumMemberViewModel> RoutingCycleStatusCollection { get; }

        [Browsable(false)]
        public IEnumerable<EnumMemberViewModel> RoutingEnforcementCollection { get; }

        [Browsable(false)]
        public ReactiveCommand<string, Unit> LoadCommand { get; }

        /// <summary>
        /// Wraps Loading with the busy indicator; errors are logged and rethrown, and on the
        /// scanner path the Catch in the constructor swallows them so later scans are still loaded.
        /// </summary>
        private async Task Load(string identifier)
        {
            try
            {
                SetBusy("Loading...");
                await Loading(identifier);
            }
            catch (Exception e)
            {
                Logger.Error(e, "Error Loading Teardown...");
                throw;
            }
            finally
            {
                RemoveBusy();
            }
        }

        /// <summary>
        /// Fetches data overrides, routing rows and images for the identifier one after another and
        /// refills each list in place, so bindings and the RoutingOverride cascade keep the same
        /// list objects.
        /// </summary>
        private async Task Loading(string identifier)
        {
            var prompts = await _dataAccess.QueryAsync<Prompt>("SELECT * FROM dbo.Prompt", null, CommandType.Text);
            // ToDictionary throws when two prompts share a PromptKey or a key is null, which fails
            // the whole load before any list changes.
            var dict = prompts.ToDictionary(x => x.PromptKey, prompt => prompt);

            var dataOverrideCollection = await _dataOverrideDataAccess.GetTask(identifier);
            using (DataOverride.SuppressChangeNotifications())
            {
                DataOverride.Clear();
                DataOverride.AddRange(dataOverrideCollection.Select(x => new DataOverrideViewModelWrapper(x)));
            }

            var routingOverrideCollection = await _routingOverrideDataAccess.GetTask(identifier);
            using (RoutingOverride.SuppressChangeNotifications())
            {
                RoutingOverride.Clear();
                // Rows whose RouteEnforcement is not a defined RoutingEnforcement value are
                // dropped and never shown or saved.
                RoutingOverride.AddRange(routingOverrideCollection
                    .Where(x => Enum.IsDefined(typeof(RoutingEnforcement), x.RouteEnforcement))
                    .Select(x => new RoutingOverrideViewModelWrapper(x)));
            }

            var files = await _imageDataAccess.GetTask(identifier);
            using (Images.SuppressChangeNotifications())
            {
                Images.Clear();
                // Each stored FileBinary is wrapped in a MemoryStream and decoded into a
                // BitmapImage, one image per returned file.
                Images.AddRange(files.Select(x =>
                {
                    var bitmap = new BitmapImage();
                    bitmap.BeginInit();
                    bitmap.CreateOptions = BitmapCreateOptions.None;
                    bitmap.CacheOption = BitmapCacheOption.Default;
                    bitmap.StreamSource = new MemoryStream(x.FileBinary);
                    bitmap.EndInit();
                    return bitmap;
                }));
            }

            // Selects the first image after a load, or none when no images came back.
            CurrentIndex = Images.IsEmpty ? -1 : 0;
        }
        #endregion
        
        #region Combining

        /// <summary>
        /// Builds failure text from DataOverride rows with CharStatus X, grouped by CycleId with
        /// the highest CycleId first. The first group goes under "Failed for:" followed by the
        /// reject-count line, and every later group goes under a single "Previously failed for:"
        /// header. Example: failures in cycles 12, 9 and 5 give the cycle 12 items, then the count
        /// line for 3, then the cycle 9 and 5 items under the one previous header. With no failures
        /// the result is an empty string.
        /// </summary>
        private string BuildSummary()
        {
            var stringBuilder = new StringBuilder();
            var failures = DataOverride
                .Where(x => x.CharStatus == CharStatus.X)
                .GroupBy(x => x.CycleId)
                .OrderByDescending(x => x.Key)
                .ToList();
            var appendHeader = true;
            var appendPreviousHeader = false;
            var headerShown = false;
            foreach (var failure in failures)
            {
                if (appendHeader) stringBuilder.Append("Failed for:");
                if (appendPreviousHeader && !headerShown)
                {
                    stringBuilder.AppendLine();
                    stringBuilder.AppendLine();
                    stringBuilder.Append("Previously failed for:");
                }
                foreach (var viewModel in failure)
                {
                    stringBuilder.AppendLine();
                    stringBuilder.Append("\t•" + viewModel.StdCharDesc);
                }
                if (appendHeader)
                {
                    // Each group from GroupBy is a separate object, so Distinct leaves them all
                    // and the count equals the number of failing cycles; it is passed to Ordinal
                    // for the message.
                    var count = failures.Select(x => x).Distinct().Count();
                    stringBuilder.AppendLine();
                    stringBuilder.AppendLine();
                    stringBuilder.Append("This is a " + count.Ordinal() + " time reject.");
                }
                appendHeader = false;
                // headerShown is set only after the second group, so the "Previously failed for:"
                // header is written once and later groups append their items beneath it.
                if (appendPreviousHeader) headerShown = true;
                appendPreviousHeader = true;
            }
            return stringBuilder.ToString();
        }

        #endregion
        
        #endregion

        #region Properties

        #region Serialized

        /// <summary>
        /// Set by typing, by the scanner and aggregator pipeline before each load, and cleared by
        /// Cancel; Release reloads whatever value it holds.
        /// </summary>
        [Browsable(false)]
        public string Identifier
        {
            get => _identifier;
            set => this.RaiseAndSetIfChanged(ref _identifier, value);
        }

        /// <summary>
        /// Each column flag starts from the saved settings and raises a change notification through
        /// RaiseAndSetIfChanged when set.
        /// </summary>
        [Browsable(false)]
        public bool IsSerialNumberColumnVisible
        {
            get => _isSerialNumberColumnVisible;
            set => this.RaiseAndSetIfChanged(ref _isSerialNumberColumnVisible, value);
        }

        [Browsable(false)]
        public bool IsOperationColumnVisible
        {
            get => _isOperationColumnVisible;
            set => this.RaiseAndSetIfChanged(ref _isOperationColumnVisible, value);
        }

        [Browsable(false)]
        public bool IsAreaColumnVisible
        {
            get => _isAreaColumnVisible;
            set => this.RaiseAndSetIfChanged(ref _isAreaColumnVisible, value);
        }

        [Browsable(false)]
        public bool IsRoutingEnforcementColumnVisible
        {
            get => _isRoutingEnforcementColumnVisible;
            set => this.RaiseAndSetIfChanged(ref _isRoutingEnforcementColumnVisible, value);
        }

        [Browsable(false)]
        public bool IsCycleStartTimestampColumnVisible
        {
            get => _isCycleStartTimestampColumnVisible;
            set => this.RaiseAndSetIfChanged(ref _isCycleStartTimestampColumnVisible, value);
        }

        [Browsable(false)]
        public bool IsCycleEndTimestampColumnVisible
        {
            get => _isCycleEndTimestampColumnVisible;
            set => this.RaiseAndSetIfChanged(ref _isCycleEndTimestampColumnVisible, value);
        }

        [Browsable(false)]
        public bool IsRoutingCycleStatusColumnVisible
        {
            get => _isRoutingCycleStatusColumnVisible;
            set => this.RaiseAndSetIfChanged(ref _isRoutingCycleStatusColumnVisible, value);
        }

        [Browsable(false)]
        public bool IsAttemptColumnVisible
        {
            get => _isAttemptColumnVisible;
            set => this.RaiseAndSetIfChanged(ref _isAttemptColumnVisible, value);
        }

        [Browsable(false)]
        public bool IsAttemptsRemainingColumnVisible
        {
            get => _isAttemptsRemainingColumnVisible;
            set => this.RaiseAndSetIfChanged(ref _isAttemptsRemainingColumnVisible, value);
        }

        [Browsable(false)]
        public bool IsRejectReasonColumnVisible
        {
            get => _isRejectReasonColumnVisible;
            set => this.RaiseAndSetIfChanged(ref _isRejectReasonColumnVisible, value);
        }

        #endregion

        #region Runtime

        [Browsable(false)]
        public ReactiveList<DataOverrideViewModelWrapper> DataOverride
        {
            get => _dataOverride;
            set => this.RaiseAndSetIfChanged(ref _dataOverride, value);
        }

        /// <summary>
        /// The constructor's cascade subscribes to the list present at construction, so code that
        /// assigns a new list here would leave that subscription on the old list; Loading and
        /// Cancel refill the existing list.
        /// </summary>
        [Browsable(false)]
        public ReactiveList<RoutingOverrideViewModelWrapper> RoutingOverride
        {
            get => _routingOverride;
            set => this.RaiseAndSetIfChanged(ref _routingOverride, value);
        }

        [Browsable(false)]
        public ReactiveList<BitmapImage> Images
        {
            get => _images;
            set => this.RaiseAndSetIfChanged(ref _images, value);
        }

        /// <summary>
        /// Index into Images for the displayed picture; -1 when Images is empty.
        /// </summary>
        public int CurrentIndex
        {
            get => _currentIndex;
            set => this.RaiseAndSetIfChanged(ref _currentIndex, value);
        }
        
        #endregion

        #endregion
        #region Methods

        /// <summary>
        /// Builds a new TeardownSettings instance without reading any property of this view model.
        /// </summary>
        public TeardownSettings GetModel()
        {
            return new TeardownSettings();
        }

        #endregion
    }
}
