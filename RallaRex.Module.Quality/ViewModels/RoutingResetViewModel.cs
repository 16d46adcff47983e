/*
 * Lets an authorized user set the routing status of cycles found for an identifier back to their
 * analytics status. LoadCommand takes the identifier as its parameter, fetches routing overrides
 * and replaces _list; only rows with a CycleId reach Collection, each wrapped for display.
 * ResetCommand checks authorization and then updates every listed cycle whose two statuses differ,
 * while CancelCommand clears the identifier and the list. None of the commands has a can-execute
 * condition.
 */
using DynamicData;
using DynamicData.Binding;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model;
using RallaRex.Interfaces;
using RallaRex.Module.Authorization;
using RallaRex.Module.Quality.ViewModels.Wrappers;
using RallaRex.View.Infrastructure.ViewModels;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RallaRex.Database.Interfaces.Enums;
using RallaRex.View.Interfaces;

namespace RallaRex.Module.Quality.ViewModels
{
    public class RoutingResetViewModel : ReactiveScreen
    {
        #region Fields
        private readonly IAuthorizationService _authorizationService;
        private readonly IGenericDataAccess _genericDataAccess;
        private readonly IRoutingOverrideDataAccess _routingOverrideDataAccess;
        /// <summary>
        /// Holds every fetched row, including those without a CycleId; the filter in the
        /// constructor decides what the view sees.
        /// </summary>
        private readonly SourceList<RoutingOverride> _list;

        private string _identifier;
        private ReadOnlyObservableCollection<RoutingResetViewModelWrapper> _collection;
        #endregion

        //*---------------------------*
        //* needs to take in:
        //*     ILogger logger
        //*     IDialogService dialogService
        //*     IDesktopAlertService desktopAlertService
        //*     IGenericDataAccess
        //*     IRoutingOverrideDataAccess
        //*---------------------------*
        public RoutingResetViewModel(IAuthorizationService authorizationService, ILogger logger, 
            IDialogService dialogService, IDesktopAlertService desktopAlertService, 
            IGenericDataAccess genericDataAccess, IRoutingOverrideDataAccess routingOverrideDataAccess) 
            : base("Teardown Reset", logger, dialogService, desktopAlertService)
        {
            _authorizationService = authorizationService ?? throw new ArgumentNullException(nameof(authorizationService));
            _genericDataAccess = genericDataAccess ?? throw new ArgumentNullException(nameof(genericDataAccess));
            _routingOverrideDataAccess = routingOverrideDataAccess ?? throw new ArgumentNullException(nameof(routingOverrideDataAccess));

            _list = new SourceList<RoutingOverride>();
            // Filter before Transform, so wrappers are built only for rows with a CycleId, and
            // marshal to the dispatcher before binding; with a reset threshold of 25, larger
            // change sets refresh the view wholesale.
            _list.Connect(x => x.CycleId.HasValue).Transform(x => new RoutingResetViewModelWrapper(x)).ObserveOnDispatcher()
                .Bind(out _collection, 25).Subscribe();

            LoadCommand = ReactiveUI.ReactiveCommand.CreateFromTask<string>(Load);
            CancelCommand = ReactiveUI.ReactiveCommand.Create(Cancel);
            ResetCommand = ReactiveUI.ReactiveCommand.CreateFromTask(Reset);
        }

        #region Properties
        public string Identifier
        {
            get { return _identifier; }
            set { this.RaiseAndSetIfChanged(ref _identifier, value); }
        }

        public ReadOnlyObservableCollection<RoutingResetViewModelWrapper> Collection
        {
            get { return _collection; }
            set { this.RaiseAndSetIfChanged(ref _collection, value); }
        }
        #endregion

        #region Reset
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> ResetCommand { get; }
        private async Task Reset()
        {
            try
            {
                SetBusy("Saving...");

                var authorized = await _authorizationService.Authorize();
                // Stops before any update if authorization is refused; the busy state is still
                // cleared by finally.
                if (!authorized) return;
                
                foreach (var item in Collection)
                {
                    // Only mismatched rows cause a database write; for example, a row whose
                    // analytics and routing statuses already match is skipped.
                    if (item.AnalyticsCycleStatus != item.RoutingCycleStatus)
                    {
                        // The statement copies AnalyticsCycleStatus within the database row itself
                        // rather than sending the wrapper's value.
                        await _genericDataAccess.ExecuteAsync(@"UPDATE Core.Cycle SET RoutingCycleStatus = AnalyticsCycleStatus WHERE CycleId = @CycleId", new
                        {
                            CycleId = item.CycleId
                        }, CommandType.Text);
                    }
                }
            }
            finally
            {
                RemoveBusy();
            }
        }
        #endregion

        #region Cancel
        public ReactiveUI.ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> CancelCommand { get; }
        private void Cancel()
        {
            Identifier = string.Empty;
            // Clearing _list flows through the filtered pipeline and empties Collection.
            _list.Clear();
        }
        #endregion

        #region Load
        public ReactiveUI.ReactiveCommand<string, System.Reactive.Unit> LoadCommand { get; }
        /// <summary>
        /// Uses the command parameter rather than the Identifier property, so the caller decides
        /// which value is loaded.
        /// </summary>
        private async Task Load(string identifier)
        {
            try
            {
                SetBusy("Loading...");

                var results = await _routingOverrideDataAccess.GetTask(identifier);
                // One Edit swaps the old rows for the new ones as a single change set.
                _list.Edit(inner =>
                {
                    inner.Clear();
                    inner.AddRange(results);
                });
            }
            finally
            {
                RemoveBusy();
            }
        }
        #endregion
    }
}
