/*
 * Loads part type families, with their part types and defining numeric standard characteristics,
 * into an editable grouped collection, and writes edits back. Load and first navigation run
 * Loading. Loading fetches the characteristic list, caches it in _definingStdCharsList, then
 * groups the hierarchy rows by family into GroupedPartTypeFamilyViewModel instances. Add appends
 * an empty family that reuses the cached list, so it sees whatever the last load cached. Save
 * authorizes, then upserts each family, its part types and their dirty characteristics in that
 * order, feeding each generated id into the next level. It then reloads.
 */
using Prism.Regions;
using RallaRex.Database.Interfaces;
using RallaRex.Database.Interfaces.Model.Core;
using RallaRex.Interfaces;
using RallaRex.Module.Authorization;
using RallaRex.Module.Configuration.ViewModels.Wrappers;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using ReactiveUI;
using ReactiveUI.Legacy;
using Serilog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Threading.Tasks;

namespace RallaRex.Module.Configuration.ViewModels
{
    public class PartTypesViewModel : ReactiveScreen
    {
        /// <summary>
        /// Assigned only by Loading and handed to every group built in Loading and Add, so all
        /// groups share one instance.
        /// </summary>
        private IReadOnlyList<DefiningNumericStdChar> _definingStdCharsList;
        private readonly IAuthorizationService _authorizationService;
        private readonly ISimpleGetDataAccess<PartTypeFamilyHierarchy> _dataAccess;
        private readonly ISimpleDataAccess<PartTypeFamily> _partTypeFamilyDataAccess;
        private readonly ISimpleDataAccess<PartType> _partTypeDataAccess;
        private readonly ISimpleDataAccess<DefiningNumericStdChar> _definingStdCharDataAccess;

        public PartTypesViewModel(
            IAuthorizationService authorizationService,
            ISimpleGetDataAccess<PartTypeFamilyHierarchy> dataAccess,
            ISimpleDataAccess<PartTypeFamily> partTypeFamilyDataAccess,
            ISimpleDataAccess<PartType> partTypeDataAccess,
            ISimpleDataAccess<DefiningNumericStdChar> definingStdCharDataAccess,
            ILogger logger,
            IDialogService dialogService,
            IDesktopAlertService desktopAlertService) : base("Part Types", logger, dialogService, desktopAlertService)
        {
            _authorizationService = authorizationService ?? throw new ArgumentNullException(nameof(authorizationService));
            _dataAccess = dataAccess ?? throw new ArgumentNullException(nameof(dataAccess));
            _partTypeFamilyDataAccess = partTypeFamilyDataAccess ?? throw new ArgumentNullException(nameof(partTypeFamilyDataAccess));
            _partTypeDataAccess = partTypeDataAccess ?? throw new ArgumentNullException(nameof(partTypeDataAccess));
            _definingStdCharDataAccess = definingStdCharDataAccess ?? throw new ArgumentNullException(nameof(definingStdCharDataAccess));

            AddCommand = ReactiveCommand.Create(Add);
            LoadCommand = ReactiveCommand.CreateFromTask(Load);
            SaveCommand = ReactiveCommand.CreateFromTask(Save);
        }

        public ReactiveCommand<Unit, Unit> SaveCommand { get; }

        private async Task Save()
        {
            SetBusy("Saving...");

            try
            {
                // A refused authorization returns before any write or reload; the finally block
                // still clears the busy state.
                if (!await _authorizationService.Authorize())
                {
                    return;
                }               

                foreach (GroupedPartTypeFamilyViewModel partTypeFamilyViewModel in Collection)
                {
                    var family = partTypeFamilyViewModel.GetModel();

                    // The callback stores the id returned by the upsert on the family view model,
                    // so a newly inserted family has its id before its children are written below.
                    await _partTypeFamilyDataAccess.UpsertAsync<short>(family, res => partTypeFamilyViewModel.PartTypeFamilyId = res);

                    foreach(var row in partTypeFamilyViewModel.Children)
                    {
                        // Single throws if a row holds no PartTypeViewModel or more than one.
                        var partTypeViewModel = row.Objects.OfType<PartTypeViewModel>().Single();

                        // Must follow the family upsert above, or a new family's part types would
                        // get the id from before the insert.
                        partTypeViewModel.PartTypeFamilyId = partTypeFamilyViewModel.PartTypeFamilyId;

                        var model = partTypeViewModel.GetModel();

                        await _partTypeDataAccess.UpsertAsync<short>(model, res => partTypeViewModel.PartTypeId = res);

                        // Only characteristics flagged dirty are written, each after its part type
                        // has been upserted and given its id; the upsert result is ignored.
                        foreach(var defStdChar in row.Objects.OfType<DefiningStdCharViewModel>().Where(x => x.IsDirty))
                        {
                            defStdChar.PartTypeId = partTypeViewModel.PartTypeId;
                            var defStdCharModel = defStdChar.GetModel();
                            await _definingStdCharDataAccess.UpsertAsync<object>(defStdCharModel, d => { });
                        }
                    }
                }

                // Rebuilds the whole collection from the database, replacing the view models that
                // were just edited.
                await Loading();
            }
            finally
            {
                RemoveBusy();
            }
        }

        public ReactiveCommand<Unit, Unit> LoadCommand { get; }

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

        private async Task Loading()
        {
            // Fetched before the hierarchy because every group built below is given this list.
            var definingStdChars = await _definingStdCharDataAccess.GetAsync();
            _definingStdCharsList = definingStdChars.ToList();

            var results = await _dataAccess.GetAsync();

            // Rows are grouped by family id, name and description, and rows whose PartType is null
            // add no child. For example, three rows for family 1 with one null PartType give one
            // group with two part types. A family whose only row has a null PartType appears as an
            // empty group.
            var items = results.GroupBy(x => new
            {
                x.PartTypeFamilyId,
                x.PartTypeFamily.PartTypeFamilyName,
                x.PartTypeFamily.PartTypeFamilyDesc
            }).Select(x => new GroupedPartTypeFamilyViewModel(x.Key.PartTypeFamilyId, x.Key.PartTypeFamilyName, x.Key.PartTypeFamilyDesc, x.Where(y => y.PartType != null).Select(y => new PartTypeViewModel(y.PartType)).ToList(), _definingStdCharsList)).ToList();

            // Clear and refill are batched so bound views do not react to each single change.
            using (Collection.SuppressChangeNotifications())
            {
                Collection.Clear();
                Collection.AddRange(items);
            }
        }

        public ReactiveCommand<Unit, Unit> AddCommand { get; }

        private void Add()
        {
            Collection.Add(new GroupedPartTypeFamilyViewModel(_definingStdCharsList));
        }

        protected async override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
        {
            // Only the first navigation loads; returning to an initialized screen keeps unsaved
            // edits.
            if (initialized)
            {
                return;
            }

            await Load();
        }

        private ReactiveList<GroupedPartTypeFamilyViewModel> _collection = new ReactiveList<GroupedPartTypeFamilyViewModel>();

        public ReactiveList<GroupedPartTypeFamilyViewModel> Collection
        {
            get { return _collection; }
            set { this.RaiseAndSetIfChanged(ref _collection, value); }
        }
    }
}
