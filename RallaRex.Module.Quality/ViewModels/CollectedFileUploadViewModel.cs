/*
 * Lets the user choose a file type and a set of files, then saves each file through its own
 * wrapper. File types are loaded into one SourceList on the first navigation only. Chosen file
 * names go into a second SourceList. Both lists are sorted, marshalled to the dispatcher and bound
 * into the read-only collections the view displays. Every file name becomes a
 * CollectedFileUploadViewModelWrapper, which also receives an observable of
 * SelectedFileTypeExtension. Save runs the saves for the qualifying wrappers concurrently while a
 * busy indicator is shown.
 */
using DynamicData;
using DynamicData.Binding;
using RallaRex.Database.Interfaces;
using RallaRex.Interfaces;
using RallaRex.Module.Quality.ViewModels.Wrappers;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace RallaRex.Module.Quality.ViewModels
{
    public class CollectedFileUploadViewModel : ReactiveScreen
    {
        private readonly IDbService _databaseService;

        /// <summary>
        /// The source lists hold the data. The two ReadOnlyObservableCollection fields are filled
        /// by Bind in the constructor as their sorted projections.
        /// </summary>
        private readonly SourceList<CollectedFileType> _fileTypeList;
        private readonly SourceList<string> _fileList;

        private ReadOnlyObservableCollection<CollectedFileType> _fileTypeCollection;
        private ReadOnlyObservableCollection<CollectedFileUploadViewModelWrapper> _collection;

        private CollectedFileType _selectedFileType;
        private string _selectedFileTypeExtension;

        public CollectedFileUploadViewModel(ILogger logger, IDbService databaseService, IDialogService dialogService, IDesktopAlertService desktopAlertService) : base("File Upload", logger, dialogService, desktopAlertService)
        {
            _databaseService = databaseService ?? throw new ArgumentNullException(nameof(databaseService));

            _fileTypeList = new SourceList<CollectedFileType>();
            // Sorts by FileTypeName. When more than 50 changes arrive at once, the sort emits a
            // reset instead of individual moves, and the binding resets past 25.
            // ObserveOnDispatcher applies the changes on the UI thread.
            _fileTypeList.Connect()
                            .Sort(SortExpressionComparer<CollectedFileType>.Ascending(x => x.FileTypeName), resetThreshold: 50)
                            .ObserveOnDispatcher()
                            .Bind(out _fileTypeCollection, resetThreshold: 25)
                            .Subscribe();

            // Every wrapper gets this observable rather than the extension's current value.
            var selectedFileTypeExtensionObservable = this.WhenAnyValue(x => x.SelectedFileTypeExtension);

            _fileList = new SourceList<string>();
            // Sort runs before Transform, so each name, in sorted order, gets one wrapper. The
            // same file picked twice yields two wrappers.
            _fileList.Connect()
                            .Sort(SortExpressionComparer<string>.Ascending(x => x), resetThreshold: 50)
                            .Transform(x => new CollectedFileUploadViewModelWrapper(_databaseService, selectedFileTypeExtensionObservable, x))
                            .ObserveOnDispatcher()
                            .Bind(out _collection, resetThreshold: 25)
                            .Subscribe();

            ClearCommand = ReactiveCommand.Create(Clear);
            SaveCommand = ReactiveCommand.CreateFromTask(Save);
            OpenDialogCommand = ReactiveCommand.Create(OpenDialog);
        }

        protected override Task OnNavigatedTo(Prism.Regions.NavigationContext navigationContext, bool initialized)
        {
            // The first navigation (initialized false) loads the file types. Later navigations
            // keep the list as it is.
            if(!initialized)
            {
                return Loading();
            }
            else
            {
                return Task.CompletedTask;
            }
        }

        private async Task Loading()
        {
            var results = await _databaseService.QueryAsync<CollectedFileType>("SELECT * FROM Quality.CollectedFileType", commandType: CommandType.Text);
            // Clearing and adding inside one Edit produces a single change set. Subscribers see
            // one batch, and the sort and bind thresholds then decide between a reset and
            // incremental updates.
            _fileTypeList.Edit(inner =>
            {
                inner.Clear();
                inner.AddRange(results);
            });    
        }

        #region Clear Command

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ClearCommand { get; }

        private void Clear()
        {
            // Removing the names also removes their wrappers from Collection through the Transform
            // pipeline.
            _fileList.Clear();
        }

        #endregion

        #region Save Command

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SaveCommand { get; }

        private async Task Save()
        {
            try
            {
                SetBusy("Saving...");
                // Only wrappers whose Supported and Found are both true are saved. Their saves
                // start together and are awaited as a group, and each receives the selected type's
                // name and extension.
                await Task.WhenAll(Collection.Where(x => x.Supported && x.Found).Select(wrapper => wrapper.Save(SelectedFileType.FileTypeName, SelectedFileType.FileTypeExt)));
            }
            finally
            {
                // Runs even when a save throws, so the busy indicator is always removed.
                RemoveBusy();
            }
        }

        #endregion

        #region OpenDialog Command

        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> OpenDialogCommand { get; }

        private void OpenDialog()
        {
            var (filenames, result) = DialogService.OpenFilesDialog();
            // Only an explicit false result returns early. Otherwise the names are appended, so
            // repeated dialogs keep adding files until Clear.
            if (result == false)
            {
                return;
            }

            _fileList.AddRange(filenames);
        }

        #endregion

        #region FileTypeCollection Property

        public ReadOnlyObservableCollection<CollectedFileType> FileTypeCollection
        {
            get => _fileTypeCollection;
            set => this.RaiseAndSetIfChanged(ref _fileTypeCollection, value);
        }

        #endregion

        #region Collection Property

        public ReadOnlyObservableCollection<CollectedFileUploadViewModelWrapper> Collection
        {
            get => this._collection;
            set => this.RaiseAndSetIfChanged(ref this._collection, value);
        }

        #endregion

        #region SelectedFileType Property

        public CollectedFileType SelectedFileType
        {
            get => this._selectedFileType;
            set => this.RaiseAndSetIfChanged(ref this._selectedFileType, value);
        }

        #endregion

        #region SelectedFileTypeExtension Property

        /// <summary>
        /// This property is separate from SelectedFileType. Wrappers observe it, while Save passes
        /// SelectedFileType.FileTypeExt instead.
        /// </summary>
        public string SelectedFileTypeExtension
        {
            get => this._selectedFileTypeExtension;
            set => this.RaiseAndSetIfChanged(ref this._selectedFileTypeExtension, value);
        }

        #endregion
    }
}
