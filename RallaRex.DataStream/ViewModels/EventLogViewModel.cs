/*
 * Queries the event log view for a time window and a row limit, and shows the rows newest first.
 * The three filter properties raise change notifications, and these decide whether LoadCommand can
 * run. Running it executes a parameterized query and replaces the source list, whose changes flow
 * through a timestamp sort onto the dispatcher into Collection. Failures become desktop alerts,
 * and the busy indicator is cleared either way.
 */
using DynamicData;
using DynamicData.Binding;
using RallaRex.DataStream.Models;
using RallaRex.Database.Interfaces;
using RallaRex.Interfaces;
using RallaRex.View.Infrastructure.ViewModels;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RallaRex.View.Interfaces;

namespace RallaRex.DataStream.ViewModels
{
  public class EventLogViewModel : ReactiveScreen
  {
    public ReactiveCommand<Unit, Unit> LoadCommand { get; }

    /// <summary>
    /// The default window spans one hour either side of construction time, read once from the local
    /// clock.
    /// </summary>
    private DateTime _startTimestamp = System.DateTime.Now.AddHours(-1);

    private DateTime _endTimestamp = System.DateTime.Now.AddHours(1);

    private int _numberOfRecords = 1000;

    private readonly IDbService _databaseService;

    private readonly SourceList<EventLog> _list;

    private ReadOnlyObservableCollection<EventLog> _collection;

    public EventLogViewModel(
      ILogger logger,
      IDbService databaseService,
      IDialogService dialogService,
      IDesktopAlertService desktopAlertService)
      : base("Event Log", logger, dialogService, desktopAlertService)
    {
      _databaseService = databaseService;

      _list = new SourceList<EventLog>();

      _list.Connect()
        .Sort(SortExpressionComparer<EventLog>.Descending(x => x.EventTimestamp))
        .ObserveOnDispatcher()
        .Bind(out _collection)
        .Subscribe();

      // Enabled only while start is before end and the limit is positive. A start of 10:00 with an
      // end of 09:00, or a limit of 0, disables the command.
      LoadCommand = ReactiveCommand.CreateFromTask(Load, this.WhenAnyValue(x => x.StartTimestamp, x => x.EndTimestamp, x => x.NumberOfRecords, (st, et, cnt) => (st < et) && (cnt > 0)));
    }

    private async Task Load()
    {
      SetBusy("Loading...");

      try
      {
        // BETWEEN includes both ends of the window. Because of the descending order, TOP keeps the
        // newest NumberOfRecords rows.
        var sql = @"SELECT TOP (@NumberOfRecords)
  EventTimestamp,
  CallingProcedure,
  EventProcedure,
  EventNumber,
  EventSeverity,
  EventMessage
FROM dbo.vwEventLog
WHERE EventTimestamp BETWEEN @StartTimestamp AND @EndTimestamp
ORDER BY EventTimestamp DESC";

        // The property names of this anonymous object match the @ parameters in the SQL.
        var parameters = new { StartTimestamp, EndTimestamp, NumberOfRecords };

        var results = await _databaseService.QueryAsync<EventLog>(sql, parameters, System.Data.CommandType.Text);

        // The list is only replaced after the query succeeds; if it throws, the earlier rows stay
        // visible.
        _list.Edit(inner =>
        {
          inner.Clear();
          inner.AddRange(results);
        });
      }
      catch (Exception ex)
      {
        DesktopAlertService.AddDesktopAlert(ex, false);
      }
      finally
      {
        RemoveBusy();
      }
    }

    public DateTime StartTimestamp
    {
      get { return _startTimestamp; }
      set { this.RaiseAndSetIfChanged(ref _startTimestamp, value); }
    }

    public DateTime EndTimestamp
    {
      get { return _endTimestamp; }
      set { this.RaiseAndSetIfChanged(ref _endTimestamp, value); }
    }

    public int NumberOfRecords
    {
      get { return _numberOfRecords; }
      set { this.RaiseAndSetIfChanged(ref _numberOfRecords, value); }
    }

    public ReadOnlyObservableCollection<EventLog> Collection
    {
      get { return _collection; }
      set { this.RaiseAndSetIfChanged(ref _collection, value); }
    }
  }
}
