/*
 * Edits the list of polling configurations shown on the Workflows screen. Load reads the list
 * stored under the setting "PollingControlLogix", wraps each entry with the view factory whose
 * InputType equals the entry's runtime type, then invokes "ViewInitializing" on "PollingHub".
 * Context menu commands add a new empty entry from a factory or paste a copied one, and delete
 * notifications from the copy-paste service remove entries. Save writes the models back to the
 * same setting, upserts a Workflow record for every child reached by flattening the tree, and,
 * when IsValidating is set, calls each top-level entry's own Save in turn.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Input;
using RallaRex.Database.Interfaces;
using RallaRex.Infrastructure;
using RallaRex.Interfaces;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using RallaRex.View.Interfaces.Models;
using Prism.Commands;
using ReactiveUI;
using Serilog;

namespace RallaRex.Module.Polling.ViewModels
{
    public class PollingViewModel : ReactiveScreen, IContextMenu
    {
        private readonly IDbSettingsService _dbSettingsService;
        private readonly ISimpleSaveDataAccess<Database.Interfaces.Model.Core.Workflow> _workDataAccess;
        private readonly ICopyPasteService _copyPasteService;
        private readonly IHubClient _hubClient;
        private readonly IReadOnlyList<IViewWrappingFactory> _factories;

        private ObservableCollection<IPollingViewEntity> _collection = new ObservableCollection<IPollingViewEntity>();

        private readonly ObservableCollection<MenuItem> _contextMenuItems = new ObservableCollection<MenuItem>();
        private readonly List<MenuItem> _factoryMenuItems = new List<MenuItem>();

        private bool _isValidating;

        public PollingViewModel(IDbSettingsService dbSettingsService, ISimpleSaveDataAccess<Database.Interfaces.Model.Core.Workflow> workDataAccess, ICopyPasteService copyPasteService, IHubClient hubClient, IStrategyResolver strategyResolver, ILogger logger, IDialogService dialogService, IDesktopAlertService desktopAlertService) 
            : base("Workflows", logger, dialogService, desktopAlertService)
        {
            _dbSettingsService = dbSettingsService ?? throw new ArgumentNullException(nameof(dbSettingsService));
            _workDataAccess = workDataAccess ?? throw new ArgumentNullException(nameof(workDataAccess));
            _copyPasteService = copyPasteService ?? throw new ArgumentNullException(nameof(copyPasteService));
            _hubClient = hubClient ?? throw new ArgumentNullException(nameof(hubClient));

            // Delete notifications are filtered to entities of this type that are in Collection;
            // anything else is ignored.
            _copyPasteService.DeleteObservable.OfType<IPollingViewEntity>().Where(x => Collection.Contains(x))
                .Do(x => Collection.Remove(x))
                .Subscribe()
                .DisposeWith(CompositeDisposable);

            // Only factories resolved for "DeviceWorkflows" are used; Load, Paste and Add each
            // pick from this list by InputType.
            _factories = strategyResolver.ResolveView(new[] { "DeviceWorkflows" });

            // The default view sorts by Sorting, then Text, so with Paste at -1, the separator at
            // 0 and every Add entry at int.MaxValue, the menu reads Paste, separator, then the Add
            // entries alphabetically.
            ContextMenuItems = CollectionViewSource.GetDefaultView(_contextMenuItems);

            ContextMenuItems.SortDescriptions.Add(new SortDescription(nameof(MenuItem.Sorting), ListSortDirection.Ascending));
            ContextMenuItems.SortDescriptions.Add(new SortDescription(nameof(MenuItem.Text), ListSortDirection.Ascending));

            // The cast relies on the default view of an ObservableCollection being a
            // ListCollectionView, which supports live shaping, so later changes to Sorting or Text
            // re-sort the menu.
            var liveView = (ICollectionViewLiveShaping)ContextMenuItems;
            liveView.LiveSortingProperties.Add(nameof(MenuItem.Sorting));
            liveView.LiveSortingProperties.Add(nameof(MenuItem.Text));
            liveView.IsLiveFiltering = true;

            var pasteCommand = new DelegateCommand(Paste, CanPaste);
            _contextMenuItems.Add(new MenuItem("Paste", pasteCommand, null, null, -1));
            _contextMenuItems.Add(new MenuItem(true, 0));


            // Obsolete factories get no Add entry but stay in _factories, so stored or copied
            // items of their type can still be loaded or pasted. Each Add entry is built twice,
            // once for the context menu and once for FactoryMenuItems, sharing one command and
            // carrying its factory.
            foreach (var item in _factories.Where(x => !x.Obsolete))
            {
                var addCommand = new DelegateCommand<IViewWrappingFactory>(Add); 
                _contextMenuItems.Add(new MenuItem($"Add {item.Name}", addCommand, item, null, int.MaxValue));
                _factoryMenuItems.Add(new MenuItem($"Add {item.Name}", addCommand, item, null, int.MaxValue));
            }

            LoadCommand = ReactiveCommand.CreateFromTask(Load);
            SaveCommand = ReactiveCommand.CreateFromTask(Save);
        }

        public ReactiveCommand<Unit, Unit> SaveCommand { get; }
        public ReactiveCommand<Unit, Unit> LoadCommand { get; }
        /// <summary>
        /// Single needs exactly one factory for the copied type, and CanPaste makes sure at least
        /// one exists. Paste passes true to Wrap where Load and Add pass false.
        /// </summary>
        private void Paste()
        {
            var factory = _factories.Single(x => x.InputType == _copyPasteService.ElementType);
            var copiedElement = _copyPasteService.Paste();
            var element = factory.Wrap(copiedElement, true);
            Collection.Add(element);
        }

        private bool CanPaste()
        {
            return null != _copyPasteService.ElementType && _factories.Any(x => x.InputType == _copyPasteService.ElementType);
        }


        /// <summary>
        /// Load runs only when the screen has not been initialized yet; later navigations return at
        /// once and leave the current Collection, including unsaved edits, as it is.
        /// </summary>
        protected override Task OnNavigatedTo(Prism.Regions.NavigationContext navigationContext, Boolean initialized)
        {
            if (initialized)
            {
                return Task.CompletedTask;
            }

            return Load();
        }

        private async Task Load()
        {
            // Collection is cleared before wrapping, so if an entry's type matches no factory, or
            // more than one, Single throws and the screen keeps only the entries wrapped up to
            // that point.
            var collection = _dbSettingsService.Get<List<Object>>("PollingControlLogix");

            Collection.Clear();
            foreach (var item in collection)
            {
                var factory = _factories.Single(x => x.InputType == item.GetType());
                var element = factory.Wrap(item, false);
                Collection.Add(element);
            }

            // The hub call is made only after the whole list has been rebuilt.
            await _hubClient.InvokeAsync("PollingHub", "ViewInitializing");
        }

        private async Task Save()
        {
            // RemoveBusy sits in finally, so the busy state is cleared even when any step of the
            // save throws.
            SetBusy("Saving...");
            try
            {
                // Only the top-level models are written, under the same key that Load reads.
                await _dbSettingsService.SaveAsync("PollingControlLogix", Collection.Select(x => x.GetModel()));

                // Every child's Identifier must parse as a Guid; since Select is lazy, a bad one
                // throws while Task.WhenAll is collecting tasks, after the setting has already
                // been saved and earlier upserts have started. The upserts that start run
                // concurrently.
                await Task.WhenAll(Collection.Flatten(x => x.Children)
                    .Select(x => new Database.Interfaces.Model.Core.Workflow {WorkflowGuid = Guid.Parse(x.Identifier), AutoStart = x.AutoStart})
                    .Select(w => _workDataAccess.UpsertAsync<object>(w, d => {})));

                // The per-entry Saves run one after another and only when IsValidating is true;
                // the first failure stops the rest.
                if (IsValidating)
                {
                    foreach (var polling in Collection)
                    {
                        await polling.Save();
                    }
                }
            }
            finally
            {
                RemoveBusy();
            }
        }

        /// <summary>
        /// Activator.CreateInstance needs a public parameterless constructor on the factory's
        /// InputType, and the new model is wrapped with false just as loaded ones are.
        /// </summary>
        private void Add(IViewWrappingFactory obj)
        {
            var model = Activator.CreateInstance(obj.InputType);
            var element = obj.Wrap(model, false);
            Collection.Add(element);
        }

        public ObservableCollection<IPollingViewEntity> Collection { get => _collection; set => this.RaiseAndSetIfChanged(ref _collection, value); }
        public ICollectionView ContextMenuItems { get; }
        public IEnumerable<MenuItem> FactoryMenuItems => _factoryMenuItems;

        /// <summary>
        /// Browsable(false) hides this flag from property grids and other UI that reads that
        /// attribute.
        /// </summary>
        [Browsable(false)] 
        public bool IsValidating { get => _isValidating; set => this.RaiseAndSetIfChanged(ref _isValidating, value); }
    }
}
