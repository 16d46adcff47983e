/*
 * Loads editable override rows for an entered identifier and writes back the ones the user
 * changed. Both commands are enabled only while Identifier has non-whitespace text. Load fetches
 * rows through the data access, wraps each in a DataOverrideViewModelWrapper and swaps them into
 * Collection. Save first asks the authorization service, then saves the model of every dirty
 * wrapper one at a time and reloads when at least one was saved, so the list reflects the stored
 * state.
 */
using RallaRex.Database.Interfaces.Model.Quality;
using RallaRex.Interfaces;
using RallaRex.Module.Authorization;
using RallaRex.Module.Quality.ViewModels.Wrappers;
using RallaRex.View.Infrastructure.ViewModels;
using ReactiveUI;
using ReactiveUI.Legacy;
using Serilog;
using System;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces;
using RallaRex.View.Interfaces;

namespace RallaRex.Module.Quality.ViewModels
{
    public class DataOverrideViewModel : ReactiveScreen
    {
        #region Fields
        private readonly IAuthorizationService _authorizationService;
        private readonly IDataOverrideDataAccess _dataAccess;

        /// <summary>
        /// Created here; Load clears and refills this same instance rather than assigning a new
        /// list.
        /// </summary>
        private ReactiveList<DataOverrideViewModelWrapper> _collection = new ReactiveList<DataOverrideViewModelWrapper>();
        private string _identifier;
        #endregion

        //*---------------------------*
        //* needs to take in:
        //*     ILogger logger
        //*     IDialogService dialogService
        //*     IDesktopAlertService desktopAlertService
        //*---------------------------*
        public DataOverrideViewModel(IAuthorizationService authorizationService, IDataOverrideDataAccess dataAccess, ILogger logger, IDialogService dialogService, IDesktopAlertService desktopAlertService) 
            : base("Data Modification", logger, dialogService, desktopAlertService)
        {
            _authorizationService = authorizationService ?? throw new ArgumentNullException(nameof(authorizationService));
            _dataAccess = dataAccess ?? throw new ArgumentNullException(nameof(dataAccess));

            LoadCommand = ReactiveUI.ReactiveCommand.CreateFromTask(Load, 
                this.WhenAnyValue(x => x.Identifier).Select(x => !string.IsNullOrWhiteSpace(x)));
            SaveCommand = ReactiveUI.ReactiveCommand.CreateFromTask(Save, 
                this.WhenAnyValue(x => x.Identifier).Select(x => !string.IsNullOrWhiteSpace(x)));
        }

        #region Properties

        public ReactiveList<DataOverrideViewModelWrapper> Collection
        {
            get { return _collection; }
            set { this.RaiseAndSetIfChanged(ref _collection, value); }
        }

        public string Identifier
        {
            get { return _identifier; }
            set { this.RaiseAndSetIfChanged(ref _identifier, value); }
        }
        #endregion

        #region Load
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> LoadCommand { get; }
        private async Task Load()
        {
            try
            {
                SetBusy("Loading...");

                // Uses the current Identifier; the wrappers are only built when AddRange
                // enumerates the lazy Select.
                var data = await _dataAccess.GetTask(Identifier);
                var results = data.Select(x => new DataOverrideViewModelWrapper(x));

                // Notifications are held back while the list is cleared and refilled, so the view
                // gets one refresh instead of a change per row.
                using (Collection.SuppressChangeNotifications())
                {
                    Collection.Clear();
                    Collection.AddRange(results);
                }
            }
            finally
            {
                RemoveBusy();
            }
        }
        #endregion

        #region Save
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> SaveCommand { get; }
        private async Task Save()
        {
            try
            {
                SetBusy("Saving...");

                var authorized = await _authorizationService.Authorize();
                // A refused authorization ends Save before anything is written; the finally block
                // still clears the busy state.
                if (!authorized) return;

                var saved = false;

                // Saves run in sequence, each awaited before the next; if one throws, later dirty
                // rows are not saved and no reload happens.
                foreach (var model in Collection.Where(x => x.IsDirty).Select(x => x.GetModel()))
                {
                    await _dataAccess.SaveTask(model);
                    saved = true;
                }

                if (saved)
                {
                    // Reload only after the loop ends, since Load clears Collection, which the
                    // loop enumerates until then.
                    await Load();
                }
            }
            finally
            {
                RemoveBusy();
            }
        }
        #endregion
    }
}
