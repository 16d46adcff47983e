/*
 * Queries the get-build log table for a time window and a row limit, and lists the rows newest
 * first. StartTimestamp, EndTimestamp and NumberOfRecords notify on change, and these gate
 * LoadCommand. The command runs parameterized SQL, and the results replace the source list in one
 * edit, then pass through a descending timestamp sort and the dispatcher into Collection. Errors
 * raise a desktop alert, and the busy overlay is removed in every case.
 */
using DynamicData;
using DynamicData.Binding;
using RallaRex.DataStream.Models;
using RallaRex.Database.Interfaces;
using RallaRex.Interfaces;
using RallaRex.View.Infrastructure.ViewModels;
using RallaRex.View.Interfaces;
using ReactiveUI;
using Serilog;
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;

namespace RallaRex.DataStream.ViewModels
{
  public class GetBuildLogViewModel : ReactiveScreen
  {
    public ReactiveCommand<Unit, Unit> LoadCommand { get; }

    /// <summary>
    /// Both defaults are read from the local clock once, when the view model is built, giving a
    /// two-hour window.
    /// </summary>
    private DateTime _startTimestamp = System.DateTime.Now.AddHours(-1);

    private DateTime _endTimestamp = System.DateTime.Now.AddHours(1);

    private int _numberOfRecords = 1000;

    private readonly IDbService _databaseService;

    private readonly SourceList<GetBuildLog> _list;

    private ReadOnlyObservableCollection<GetBuildLog> _collection;

    public GetBuildLogViewModel(
      ILogger logger,
      IDbService databaseService,
      IDialogService dialogService, 
      IDesktopAlertService desktopAlertService) 
      : base("Get Build Log", logger, dialogService, desktopAlertService)
    {
      // Throws at construction when no database service is given, rather than failing later inside
      // Load.
      _databaseService = databaseService ?? throw new ArgumentNullException(nameof(databaseService));

      _list = new SourceList<GetBuildLog>();

      _list.Connect()
        .Sort(SortExpressionComparer<GetBuildLog>.Descending(x => x.GetBuildTimestamp))
        .ObserveOnDispatcher()
        .Bind(out _collection)
        .Subscribe();

      // Can execute only while start is before end and the limit is above zero. For example, equal
      // timestamps disable it, because start is not less than end.
      LoadCommand = ReactiveCommand.CreateFromTask(Load, this.WhenAnyValue(x => x.StartTimestamp, x => x.EndTimestamp, x => x.NumberOfRecords, (st, et, cnt) => (st < et) && (cnt > 0)));
    }

    private async Task Load()
    {
      SetBusy("Loading...");

      try
      {
        // TOP with the descending order keeps the newest rows up to the limit, and BETWEEN
        // includes both boundary timestamps.
        var sql = @"SELECT TOP (@NumberOfRecords)
  GetBuildTimestamp,
  AreaName,
  IdentifierValue,
  SerialNumber, 
  PartNumber, 
  OkToBuild, 
  Result, 
  ResultMessage
FROM dbo.GetBuildLog
WHERE GetBuildTimestamp BETWEEN @StartTimestamp AND @EndTimestamp
ORDER BY GetBuildTimestamp DESC";

        // Parameter names come from the property names, matching @StartTimestamp, @EndTimestamp
        // and @NumberOfRecords.
        var parameters = new { StartTimestamp, EndTimestamp, NumberOfRecords };

        var results = await _databaseService.QueryAsync<GetBuildLog>(sql, parameters, System.Data.CommandType.Text);

        // Clear and AddRange in one batch give the bound collection a single change set.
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

    public ReadOnlyObservableCollection<GetBuildLog> Collection
    {
      get { return _collection; }
      set { this.RaiseAndSetIfChanged(ref _collection, value); }
    }
  }
}
