/*
 * Backs a dialog in which a user picks a root cause for a cycle and may add a comment. On
 * navigation it reads the cycle id, clears earlier input and reloads the enabled reasons into a
 * keyed source cache; a DynamicData pipeline turns that cache into a tree of RootCauseViewModel
 * items for the list. Save is enabled only while an item is selected. It writes the comment if one
 * was typed, then sends the selected path as a JSON text value to a stored procedure. It closes
 * the window with a DialogResult that is true only when both steps report success. Cancel closes
 * the window with a false result.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;

using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

using Dapper;

using DynamicData;
using DynamicData.Binding;

using Newtonsoft.Json;

using Prism.Regions;

using ReactiveUI;

using Telerik.Windows.Controls;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;

using RallaRex.Interfaces;

namespace RallaRex.Module.Teardown.ViewModels
{
    public class RootCauseAnalysisViewModel : ReactiveUI.ReactiveObject, INavigationAware
    {
        #region Fields

        private readonly IDbService _databaseService;
        private readonly ISchedulerProvider _schedulerProvider;

        /// <summary>
        /// Keyed by RootCauseId, so adding a row whose id is already present replaces the existing
        /// row instead of duplicating it.
        /// </summary>
        private readonly SourceCache<RootCause, short> _list;

        private int _cycleId;
        private string _comments;
        private RootCauseViewModel _selectedViewModel;

        // Collection for displaying in the TreeListView.
        private ReadOnlyObservableCollection<RootCauseViewModel> _collection;

        #endregion Fields

        #region Constructors

        public RootCauseAnalysisViewModel(IDbService databaseService, ISchedulerProvider schedulerProvider)
        {
            _databaseService = databaseService ?? throw new ArgumentNullException(nameof(databaseService));
            _schedulerProvider = schedulerProvider ?? throw new ArgumentNullException(nameof(schedulerProvider));

            // Create the SourceCache using RootCauseId as the key for reliable operation.
            _list = new SourceCache<RootCause, short>(x => x.RootCauseId);
            
            // TransformToTree nests each row under the row whose RootCauseId equals its
            // ParentRootCauseId; the top-level items are sorted by their full path and bound on
            // the main thread.
            _list.Connect()
                .TransformToTree(x => x.ParentRootCauseId)
                .Transform(x => new RootCauseViewModel(x, schedulerProvider))
                .Sort(SortExpressionComparer<RootCauseViewModel>.Ascending(x => x.DisplayStringPath))
                .ObserveOn(schedulerProvider.MainThread)
                .Bind(out _collection)
                .Subscribe();

            // Save a reference to the Save command so the
            // containing window can use it.
            this.SaveCommand = ReactiveCommand.CreateFromTask<RadWindow>(Save, 
                this.WhenAnyValue(x => x.SelectedViewModel)
                    .Select(x => x != null));

            // Cancel has no enable condition, so it can run even when nothing is selected.
            this.CancelCommand = ReactiveCommand.Create<RadWindow>(Cancel);
        }

        #endregion Constructors

        #region Commands

        public ReactiveCommand<RadWindow, Unit> CancelCommand { get; }

        private void Cancel(RadWindow window)
        {
            // DialogResult is set before Close so the code that opened the window can read false
            // as the outcome.
            window.DialogResult = false;
            window.Close();
        }

        public ReactiveCommand<RadWindow, Unit> SaveCommand { get; }

        /// <summary>
        /// Depends on SaveCommand's condition that SelectedViewModel is not null when this runs.
        /// </summary>
        private async Task Save(RadWindow window)
        {
            // Grab the display string path to use as the root cause value.
            var rootCauseReason = this.SelectedViewModel.DisplayStringPath;
            // Set to 1 when the comment insert succeeds or is skipped, and to 0 when the insert
            // throws.
            int commentResult;


            // Set up parameters for running both the comment save and root cause save procedures
            if (string.IsNullOrWhiteSpace(this.Comments))
            {
                // A blank or whitespace-only comment skips the insert and counts as success.
                commentResult = 1;
            }
            else
            {
                var parameters = new DynamicParameters();

                parameters.Add("@CycleId", this.CycleId, DbType.Int32);
                parameters.Add("@Timestamp", DateTime.Now, DbType.DateTime2, size: 3);
                // The comment is sent as a non-Unicode string with a size of 1024.
                parameters.Add("@Comment", this.Comments, DbType.AnsiString, size: 1024);

                try
                {
                    await _databaseService.ExecuteAsync("Quality.InsertCommentData", parameters, CommandType.StoredProcedure);
                    commentResult = 1;
                }
                catch
                {
                    // Any exception from the comment insert is swallowed and recorded only as 0,
                    // so the root cause save below still runs.
                    commentResult = 0;
                }
            }

            // The selected path is wrapped in a one-element list of name/value pairs under
            // ROOT_CAUSE_REASON and serialized to JSON for the @JsonMapping parameter.
            var json = JsonConvert.SerializeObject(new List<TextData>
            {
                new TextData
                {
                    StdCharName = "ROOT_CAUSE_REASON",
                    StdCharValue = rootCauseReason
                }
            });

            var closeParameter = new DynamicParameters();

            // AreaId and PartTypeId are added without a value, so they go to the procedure as
            // null.
            closeParameter.Add("@AreaId", dbType: DbType.Int16);
            closeParameter.Add("@CycleId", this.CycleId, DbType.Int32);
            closeParameter.Add("@PartTypeId", dbType: DbType.Int16);
            closeParameter.Add("@JsonMapping", json, DbType.AnsiString);
            closeParameter.Add("@Timestamp", DateTime.Now, DbType.DateTime2, size: 3);
            closeParameter.Add("@VerboseLogging", false, DbType.Boolean);

            // The procedure fills both output parameters, but only @Result is read back.
            closeParameter.Add("@Result", dbType: DbType.Int32, direction: ParameterDirection.Output);
            closeParameter.Add("@ResultMessage", dbType: DbType.String, direction: ParameterDirection.Output, size: 4000);

            // Unlike the comment insert, this call is not wrapped in a try, so an exception ends
            // Save before the window is closed.
            await _databaseService.ExecuteAsync("Quality.InsertTextDataValues", closeParameter, CommandType.StoredProcedure);
            var closeResult = closeParameter.Get<int>("@Result");

            // For example, a skipped comment (1) with @Result 1 gives true; a failed comment
            // insert (0) gives false even when @Result is 1.
            window.DialogResult = commentResult == 1 && closeResult == 1;
            window.Close();
        }

        #endregion Commands

        #region Properties

        public int CycleId
        {
            get => _cycleId;
            set => this.RaiseAndSetIfChanged(ref _cycleId, value);
        }

        public string Comments
        {
            get => _comments;
            set => this.RaiseAndSetIfChanged(ref _comments, value);
        }

        public RootCauseViewModel SelectedViewModel
        {
            get => _selectedViewModel;
            set => this.RaiseAndSetIfChanged(ref _selectedViewModel, value);
        }

        public ReadOnlyObservableCollection<RootCauseViewModel> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }

        #endregion Properties

        #region Overrides

        /// <summary>
        /// Because this is async void, the query finishes after navigation has returned, and its
        /// exceptions never reach the navigation caller.
        /// </summary>
        public async void OnNavigatedTo(NavigationContext navigationContext)
        {
            // Handle navigation instructions.
            this.CycleId = (int) navigationContext.Parameters["CycleId"];

            // "Reset" the properties
            this.Comments = string.Empty;
            // Clearing the selection disables SaveCommand until the user picks a reason again.
            this.SelectedViewModel = null;

            // Only rows with IsEnabled = 1 reach the cache, so a disabled parent is missing when
            // the tree is built for its enabled children.
            var results = await _databaseService.QueryAsync<RootCause>("SELECT * FROM Core.RootCauseReason WHERE IsEnabled = 1", null, CommandType.Text);

            // Update the source cache.
            _list.Edit(inner =>
            {
                // The clear and the add run inside one Edit, so subscribers get a single change
                // set instead of an empty list followed by the new rows.
                inner.Clear();
                inner.AddOrUpdate(results);
            });
        }

        /// <summary>
        /// Always returns true, so Prism reuses this instance for each navigation to the view, and
        /// OnNavigatedTo resets its state every time.
        /// </summary>
        public bool IsNavigationTarget(NavigationContext navigationContext) => true;

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {
        }

        #endregion Overrides
    }
}
