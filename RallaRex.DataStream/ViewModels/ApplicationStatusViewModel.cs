/*
 * Fetches one status row from the Workflow.GetStatus stored procedure and shows it as fourteen
 * tiles, each with a name, a value and a healthy flag. The constructor wires a DynamicData source
 * list through a name sort and onto the dispatcher, into the read-only collection the view binds
 * to. Navigation calls Load only on the first visit. Load builds the tiles and swaps them into the
 * source list in one edit, and that edit then reaches Collection through the pipeline.
 */
using DynamicData;
using DynamicData.Binding;
using RallaRex.DataStream.ViewModels.Wrappers;
using RallaRex.Database.Interfaces;
using RallaRex.Interfaces;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using Prism.Regions;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace RallaRex.DataStream.ViewModels
{
  public class ApplicationStatusViewModel : ReactiveScreen
  {
    private readonly IDbService _databaseService;

    /// <summary>
    /// Mutable source of tiles. Only Load writes to it, and the view sees it only through the
    /// sorted binding.
    /// </summary>
    private readonly SourceList<ApplicationStatusTileViewModel> _list;

    /// <summary>
    /// Assigned by Bind in the constructor rather than through the Collection setter, so that first
    /// assignment raises no change notification.
    /// </summary>
    private ReadOnlyObservableCollection<ApplicationStatusTileViewModel> _collection;

    public ApplicationStatusViewModel(
      ILogger logger,
      IDbService databaseService,
      IDialogService dialogService,
      IDesktopAlertService desktopAlertService)
      : base("Application Status", logger, dialogService, desktopAlertService)
    {
      _databaseService = databaseService ?? throw new ArgumentNullException(nameof(databaseService));

      _list = new SourceList<ApplicationStatusTileViewModel>();

      // Sorts tiles by display name ascending, so the order in code is not the order on screen:
      // Execution Queue Activation Enabled appears before Execution Queue Count.
      // ObserveOnDispatcher moves each change onto the dispatcher thread before it reaches the
      // bound collection.
      _list.Connect()
        .Sort(SortExpressionComparer<ApplicationStatusTileViewModel>.Ascending(x => x.DisplayName))
        .ObserveOnDispatcher()
        .Bind(out _collection)
        .Subscribe();
    }

    protected override Task OnNavigatedTo(NavigationContext navigationContext, bool initialized)
    {
      // Loads only when initialized is false; later navigations keep the tiles already in the
      // list.
      if (!initialized) return Load(navigationContext);

      return Task.CompletedTask;
    }

    private async Task Load(NavigationContext navigationContext)
    {
      // No parameters are passed, and the procedure's columns map onto ApplicationStatus by name.
      var entity = await _databaseService.SingleOrDefaultAsync<DataStream.Models.ApplicationStatus>("Workflow.GetStatus", null, CommandType.StoredProcedure);

      // Status marks the healthy state: endpoints equal to conversations, queue counts of zero,
      // enabled flags true and retention flags false. For example, ConversationCount 4 with 4
      // endpoints gives true, while a TransmissionQueueCount of 3 gives false.
      var tiles = new System.Collections.Generic.List<ApplicationStatusTileViewModel>
      {
        new ApplicationStatusTileViewModel("Conversation Count", entity.ConversationCount, (entity.ConversationCount == entity.ConversationEndpoints)),
        new ApplicationStatusTileViewModel("Transmission Queue Count", entity.TransmissionQueueCount, (entity.TransmissionQueueCount == 0)),

        new ApplicationStatusTileViewModel("Execution Queue Count", entity.ExecutionQueueCount, (entity.ExecutionQueueCount == 0)),
        new ApplicationStatusTileViewModel("Execution Queue Enabled", entity.ExecutionQueueEnabled, (entity.ExecutionQueueEnabled == true)),
        new ApplicationStatusTileViewModel("Execution Queue Activation Enabled", entity.ExecutionQueueActivationEnabled, (entity.ExecutionQueueActivationEnabled == true)),
        new ApplicationStatusTileViewModel("Execution Queue Enqueue Enabled", entity.ExecutionQueueEnqueueEnabled, (entity.ExecutionQueueEnqueueEnabled == true)),
        new ApplicationStatusTileViewModel("Execution Queue Retention Enabled", entity.ExecutionQueueRetentionEnabled, (entity.ExecutionQueueRetentionEnabled == false)),
        new ApplicationStatusTileViewModel("Execution Queue Poison Handling Enabled", entity.ExecutionQueuePoisonHandlingEnabled, (entity.ExecutionQueuePoisonHandlingEnabled == true)),

        new ApplicationStatusTileViewModel("Response Queue Count", entity.ResponseQueueCount, (entity.ResponseQueueCount == 0)),
        new ApplicationStatusTileViewModel("Response Queue Enabled", entity.ResponseQueueEnabled, (entity.ResponseQueueEnabled == true)),
        new ApplicationStatusTileViewModel("Response Queue Activation Enabled", entity.ResponseQueueActivationEnabled, (entity.ResponseQueueActivationEnabled == true)),
        new ApplicationStatusTileViewModel("Response Queue Enqueue Enabled", entity.ResponseQueueEnqueueEnabled, (entity.ResponseQueueEnqueueEnabled == true)),
        new ApplicationStatusTileViewModel("Response Queue Retention Enabled", entity.ResponseQueueRetentionEnabled, (entity.ResponseQueueRetentionEnabled == false)),
        new ApplicationStatusTileViewModel("Response Queue Poison Handling Enabled", entity.ResponseQueuePoisonHandlingEnabled, (entity.ResponseQueuePoisonHandlingEnabled == true))
      };

      // Clearing and adding run as one batch, so the sorted collection gets a single change set
      // instead of going empty first.
      _list.Edit(inner =>
      {
        inner.Clear();
        inner.AddRange(tiles);
      });
    }

    public ReadOnlyObservableCollection<ApplicationStatusTileViewModel> Collection
    {
      get { return _collection; }
      set { this.RaiseAndSetIfChanged(ref _collection, value); }
    }
  }
}
