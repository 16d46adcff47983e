/*
 * Screen view model that lets the user pick a mapping template, pick one of its mappings, and bind
 * that mapping to the cell currently selected in the spreadsheet view. It talks to the view
 * through the event aggregator in both directions: the view publishes WorksheetSelectionEvent with
 * the active sheet and cell, and this class publishes SelectionMappingEvent when a fully located
 * mapping is selected so the view can jump to it. Selecting a template copies its mapping
 * instances into Mappings, and the Map, Clear and Save commands edit or persist the selected
 * template's mappings. Dispose releases the three subscriptions made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using RallaRex.Module.Configuration.FileTemplate.Interfaces;
using RallaRex.View.Infrastructure.ViewModels;
using Prism.Events;
using ReactiveUI;
using ReactiveUI.Legacy;
using Serilog;
using RallaRex.FileManager.Interfaces;
using RallaRex.Interfaces;
using RallaRex.Module.Configuration.FileTemplate.Models;
using RallaRex.Module.Configuration.FileTemplate.Prism.Events;
using RallaRex.Module.Configuration.FileTemplate.ViewModels.Wrappers;
using RallaRex.View.Interfaces;
using Telerik.Windows.Documents.Spreadsheet.Model;

namespace RallaRex.Module.Configuration.FileTemplate.ViewModels
{
    public class FileTemplatesViewModel : ReactiveScreen, IDisposable
    {
        private readonly IDisposable _selectedTemplateDisposable;
        private readonly IDisposable _selectedMappingDisposable;
        private readonly SubscriptionToken _selectionEventToken;
        private ReactiveList<IMappingTemplate> _templates = new ReactiveList<IMappingTemplate>();
        private ReactiveList<StdCharSelectionMappingViewModel>  _mappings = new ReactiveList<StdCharSelectionMappingViewModel>();


        private string _activeWorksheetName;
        private CellIndex _activeCellIndex;
        private IMappingTemplate _selectedTemplate;
        private StdCharSelectionMappingViewModel _selectedMapping;
        

        public FileTemplatesViewModel(IEventAggregator eventAggregator, IEnumerable<IMappingTemplate> templates, ILogger logger, IDialogService dialogService,
            IDesktopAlertService desktopAlertService)
            : base("File Templates", logger, dialogService, desktopAlertService)
        {
            if (null == eventAggregator) throw new ArgumentNullException(nameof(eventAggregator));

            // The null filter means an empty template list leaves Mappings empty instead of
            // failing in InitializeMappings.
            _selectedTemplateDisposable = this.WhenAnyValue(x => x.SelectedTemplate)
                .Where(x => null != x)
                .Subscribe(InitializeMappings);

            // Only mappings with a worksheet and both indices are published, so selecting a
            // cleared mapping does not move the spreadsheet.
            _selectedMappingDisposable = this.WhenAnyValue(x => x.SelectedMapping)
                .Where(x => null != x && !string.IsNullOrWhiteSpace(x.WorksheetName) &&
                            x.RowIndex.HasValue && x.ColumnIndex.HasValue)
                .Subscribe(x =>
                {
                    eventAggregator.GetEvent<SelectionMappingEvent>().Publish(new SelectionMapping
                    {
                        WorksheetName = x.WorksheetName, RowIndex = x.RowIndex, ColumnIndex = x.ColumnIndex
                    });
                });

            // The token is kept for Dispose. ThreadOption.UIThread delivers the update on the UI
            // thread, so the bound properties and MapCommand's canExecute change there.
            _selectionEventToken = eventAggregator.GetEvent<WorksheetSelectionEvent>().Subscribe(x =>
            {
                ActiveWorksheetName = x.WorksheetName;
                ActiveCellIndex = x.Selection.ActiveCellIndex;
            }, ThreadOption.UIThread);

            CreateCommands();
            // Runs after the subscriptions are set up, and selecting the first template fills
            // Mappings.
            InitializeTemplates(templates);

        }

        private void InitializeMappings(IMappingTemplate mappingTemplate)
        {
            // Rebuilds the same list instance so bindings to Mappings keep working. The items are
            // the template's own wrappers, so edits made here are seen by the template's change
            // tracking.
            using (_mappings.SuppressChangeNotifications())
            {
                _mappings.Clear();
                _mappings.AddRange(mappingTemplate.Mappings);
            }
        }

        private void InitializeTemplates(IEnumerable<IMappingTemplate> templates)
        {
            using (_templates.SuppressChangeNotifications())
            {
                _templates.AddRange(templates);
                // SelectedTemplate is a property of this class, so the list's suppression does not
                // affect its change notification.
                SelectedTemplate = _templates.FirstOrDefault();
            }
        }


        private void CreateCommands()
        {
            ClearCommand = ReactiveCommand.Create(() => SelectedTemplate.Clear(),
            this.WhenAnyValue(x => x.SelectedTemplate).Select(x => null != x));
            
            // Enabled only when there is a selected mapping, a non-blank active worksheet and an
            // active cell.
            MapCommand = ReactiveCommand.Create(Map,
                this.WhenAnyValue(x => x.SelectedMapping, x => x.ActiveWorksheetName, x => x.ActiveCellIndex,
                    (mapping, name, index) =>
                        null != mapping && !string.IsNullOrWhiteSpace(name) && null != index));
            
            // Exceptions from Map are written to the console, not shown to the user.
            MapCommand.ThrownExceptions.Subscribe(x =>
            {
                Console.WriteLine(x.InnerException);
            });


            // Follows the CanSave value of whichever template is currently selected.
            SaveCommand = ReactiveCommand.Create(() => SelectedTemplate.Save(),
                this.WhenAnyValue(x => x.SelectedTemplate.CanSave));

            // Save failures are shown as a desktop alert.
            SaveCommand.ThrownExceptions.Subscribe(x =>
            {
                DesktopAlertService.AddDesktopAlert(x, true);
            });
        }

        public ReactiveCommand<Unit, Unit> ClearCommand { get; private set; }
        public ReactiveCommand<Unit, Unit> SaveCommand { get; private set; }


        public ReactiveCommand<Unit, Unit> MapCommand { get; private set; }

        /// <summary>
        /// Copies the active location onto the selected mapping. For example, sheet "Data" with
        /// active cell row 3, column 2 gives WorksheetName "Data", RowIndex 3 and ColumnIndex 2.
        /// The guards repeat MapCommand's canExecute, and anything thrown here ends up in
        /// ThrownExceptions.
        /// </summary>
        private void Map()
        {
            if (null == SelectedMapping)
                throw new ArgumentNullException(nameof(SelectedMapping));

            if (null == ActiveCellIndex)
                throw new ArgumentNullException(nameof(ActiveCellIndex));

            SelectedMapping.WorksheetName = ActiveWorksheetName;
            SelectedMapping.RowIndex = ActiveCellIndex.RowIndex;
            SelectedMapping.ColumnIndex = ActiveCellIndex.ColumnIndex;
        }


        public string ActiveWorksheetName
        {
            get => _activeWorksheetName;
            set => this.RaiseAndSetIfChanged(ref _activeWorksheetName, value);
        }

        public CellIndex ActiveCellIndex
        {
            get => _activeCellIndex;
            set => this.RaiseAndSetIfChanged(ref _activeCellIndex, value);
        }

        public IMappingTemplate SelectedTemplate
        {
            get => _selectedTemplate;
            set => this.RaiseAndSetIfChanged(ref _selectedTemplate, value);
        }

        public ReactiveList<IMappingTemplate> Templates
        {
            get => _templates;
            set => this.RaiseAndSetIfChanged(ref _templates, value);
        }


        public StdCharSelectionMappingViewModel SelectedMapping
        {
            get => _selectedMapping;
            set => this.RaiseAndSetIfChanged(ref _selectedMapping, value);
        }

        public ReactiveList<StdCharSelectionMappingViewModel> Mappings
        {
            get => _mappings;
            set => this.RaiseAndSetIfChanged(ref _mappings, value);
        }

        /// <summary>
        /// Removes the aggregator subscription and both property subscriptions. After this,
        /// selections in the view no longer update this instance.
        /// </summary>
        public void Dispose()
        {
            _selectionEventToken?.Dispose();
            _selectedTemplateDisposable?.Dispose();
            _selectedMappingDisposable?.Dispose();
        }
    }
}
