/*
 * Wraps a saved polling entity of type T as a bindable tree node that exposes its name, auto-start
 * flag, run status and read/write/query statistics with change notification. The constructor
 * copies the entity's common fields, builds Start, Stop and Clear commands whose availability
 * follows Status, and registers the node with the polling view service. Each command acts on the
 * nodes under Children concurrently, then on this node. GetModel rebuilds a new T from the current
 * values, recursing into Children and reinserting unwrapped saved children at their recorded
 * positions. UpdateStats copies counters from a stats snapshot and derives success ratios and
 * average durations.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;
using System.Reactive.Linq;
using System.Threading.Tasks;
using RallaRex.Infrastructure;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Enums;
using RallaRex.Interfaces.Models;
using RallaRex.Polling.Interfaces;
using RallaRex.View.Interfaces.Models;
using ReactiveUI;

namespace RallaRex.Module.Polling.ControlLogix.ViewModels;

public abstract class BaseEntityViewModel<T> : ValidatingReactiveObject, IPollingViewEntity<T>
    where T : class, IUniqueItem
{
    /// <summary>
    /// Used for registration and for starting, stopping and clearing workflows by identifier.
    /// </summary>
    private readonly IPollingViewService _workflowService;
    private string _name;
    private bool _autoStart;
    private int? _totalReads;
    private int? _totalWrites;
    private int? _totalQueries;
    private int? _goodReads;
    private int? _goodWrites;
    private int? _goodQueries;
    private int? _badReads;
    private int? _badWrites;
    private int? _badQueries;
    private double? _readPercentage;
    private double? _readDuration;
    private double? _writePercentage;
    private double? _writeDuration;
    private double? _queryPercentage;
    private double? _queryDuration;
    private double? _readAvgDuration;
    private double? _writeAvgDuration;
    private double? _queryAvgDuration;
    private WorkflowStatusEnum _status;

    /// <summary>
    /// An ObservableCollection, so bound views see child nodes being added and removed.
    /// </summary>
    [Browsable(false)]
    public IList<IPollingViewEntity> Children { get; } = new ObservableCollection<IPollingViewEntity>();

    /// <summary>
    /// Saved children that no factory could wrap, by their place among the saved children;
    /// GetModel puts them back there as they were loaded.
    /// </summary>
    protected IDictionary<int, IUniqueItem> UnwrappedChildren { get; } = new SortedDictionary<int, IUniqueItem>();

    /// <summary>
    /// Supplies the T instance that GetModel fills with the common fields and children; GetModel
    /// calls it once per call.
    /// </summary>
    protected abstract T InitializeModel();

    protected BaseEntityViewModel(T entity, IPollingViewService workflowService, bool generateNewIdentifier)
    {
        _workflowService = workflowService ?? throw new ArgumentNullException(nameof(workflowService));
        if (entity == null)
        {
            throw new ArgumentNullException(nameof(entity));
        }

        // When generateNewIdentifier is true the node gets a new GUID string instead of the
        // entity's identifier. Identifier has no setter, so this choice holds for the node's
        // lifetime.
        Identifier = generateNewIdentifier ? Guid.NewGuid().ToString() : entity.Identifier;
        Name = entity.Name;
        AutoStart = entity.AutoStart;

        // Start is enabled whenever the node is not Started, so a stopped or cleared node can be
        // restarted.
        StartCommand = ReactiveCommand.CreateFromTask(StartAsync, this
            .WhenAnyValue(x => x.Status)
            .Select(x => x != WorkflowStatusEnum.Started));

        // Stop is available only while Status is Started, the exact complement of Start.
        StopCommand = ReactiveCommand.CreateFromTask(StopAsync, this
            .WhenAnyValue(x => x.Status)
            .Select(x => x == WorkflowStatusEnum.Started));

        // Clear is available for every status except Unknown.
        ClearCommand = ReactiveCommand.CreateFromTask(ClearAsync, this
            .WhenAnyValue(x => x.Status)
            .Select(x => x != WorkflowStatusEnum.Unknown));

        // Registration runs in the base constructor, before any derived constructor body, so at
        // this point Children is still empty.
        _workflowService.Register(this);
    }

    #region Properties

    [Display(AutoGenerateField = false)]
    public System.Windows.Input.ICommand StartCommand { get; }
    [Display(AutoGenerateField = false)]
    public System.Windows.Input.ICommand StopCommand { get; }
    [Display(AutoGenerateField = false)]
    public System.Windows.Input.ICommand ClearCommand { get; }

    public void Start() => StartCommand.Execute(null);

    public void Stop() => StopCommand.Execute(null);

    public void Clear() => ClearCommand.Execute(null);

    private async Task StartAsync()
    {
        var tasks = new List<Task>();
        // Every start call from the nodes that Flatten collects through Children runs
        // concurrently, and this node's own start waits for all of them. If any of them faults,
        // WhenAll rethrows and this node's workflow is not started.
        tasks.AddRange(Children.Flatten(x => x.Children).Select(x => _workflowService.StartWorkflowAsync(x.Identifier)));
        await Task.WhenAll(tasks.ToArray());
        await _workflowService.StartWorkflowAsync(Identifier);
    }

    private async Task StopAsync()
    {
        var tasks = new List<Task>();
        // Same order as StartAsync: children are stopped first, and this node is stopped only
        // after all of them succeed.
        tasks.AddRange(Children.Flatten(x => x.Children).Select(x => _workflowService.StopWorkflowAsync(x.Identifier)));
        await Task.WhenAll(tasks.ToArray());
        await _workflowService.StopWorkflowAsync(Identifier);
    }

    private async Task ClearAsync()
    {
        var tasks = new List<Task>();
        // Children are cleared first; this node is cleared only if every child clear completes
        // without error.
        tasks.AddRange(Children.Flatten(x => x.Children).Select(x => _workflowService.ClearWorkflowAsync(x.Identifier)));
        await Task.WhenAll(tasks.ToArray());
        await _workflowService.ClearWorkflowAsync(Identifier);
    }

    [Display(Name = "Identifier", GroupName = "Common")]
    [Browsable(false)]
    public string Identifier { get; }

    [Display(Name = "Display Name", GroupName = "Common")]
    public string Name
    {
        get => _name;
        set => this.RaiseAndSetIfChanged(ref _name, value);
    }

    [Display(Name = "Auto Start", GroupName = "Common")]
    public bool AutoStart
    {
        get => _autoStart;
        set => this.RaiseAndSetIfChanged(ref _autoStart, value);
    }

    [Display(AutoGenerateField = false)]
    public int? TotalReads
    {
        get => _totalReads;
        set => this.RaiseAndSetIfChanged(ref _totalReads, value);
    }

    [Display(AutoGenerateField = false)]
    public int? TotalWrites
    {
        get => _totalWrites;
        set => this.RaiseAndSetIfChanged(ref _totalWrites, value);
    }

    [Display(AutoGenerateField = false)]
    public int? TotalQueries
    {
        get => _totalQueries;
        set => this.RaiseAndSetIfChanged(ref _totalQueries, value);
    }

    [Display(AutoGenerateField = false)]
    public int? GoodReads
    {
        get => _goodReads;
        set => this.RaiseAndSetIfChanged(ref _goodReads, value);
    }

    [Display(AutoGenerateField = false)]
    public int? GoodWrites
    {
        get => _goodWrites;
        set => this.RaiseAndSetIfChanged(ref _goodWrites, value);
    }

    [Display(AutoGenerateField = false)]
    public int? GoodQueries
    {
        get => _goodQueries;
        set => this.RaiseAndSetIfChanged(ref _goodQueries, value);
    }

    [Display(AutoGenerateField = false)]
    public int? BadReads
    {
        get => _badReads;
        set => this.RaiseAndSetIfChanged(ref _badReads, value);
    }

    [Display(AutoGenerateField = false)]
    public int? BadWrites
    {
        get => _badWrites;
        set => this.RaiseAndSetIfChanged(ref _badWrites, value);
    }

    [Display(AutoGenerateField = false)]
    public int? BadQueries
    {
        get => _badQueries;
        set => this.RaiseAndSetIfChanged(ref _badQueries, value);
    }

    [Display(AutoGenerateField = false)]
    public double? ReadPercentage
    {
        get => _readPercentage;
        set => this.RaiseAndSetIfChanged(ref _readPercentage, value);
    }

    [Display(AutoGenerateField = false)]
    public double? ReadDuration
    {
        get => _readDuration;
        set => this.RaiseAndSetIfChanged(ref _readDuration, value);
    }

    [Display(AutoGenerateField = false)]
    public double? WritePercentage
    {
        get => _writePercentage;
        set => this.RaiseAndSetIfChanged(ref _writePercentage, value);
    }

    [Display(AutoGenerateField = false)]
    public double? WriteDuration
    {
        get => _writeDuration;
        set => this.RaiseAndSetIfChanged(ref _writeDuration, value);
    }

    [Display(AutoGenerateField = false)]
    public double? QueryPercentage
    {
        get => _queryPercentage;
        set => this.RaiseAndSetIfChanged(ref _queryPercentage, value);
    }

    [Display(AutoGenerateField = false)]
    public double? QueryDuration
    {
        get => _queryDuration;
        set => this.RaiseAndSetIfChanged(ref _queryDuration, value);
    }

    [Display(AutoGenerateField = false)]
    public double? ReadAvgDuration
    {
        get => _readAvgDuration;
        set => this.RaiseAndSetIfChanged(ref _readAvgDuration, value);
    }

    [Display(AutoGenerateField = false)]
    public double? WriteAvgDuration
    {
        get => _writeAvgDuration;
        set => this.RaiseAndSetIfChanged(ref _writeAvgDuration, value);
    }

    [Display(AutoGenerateField = false)]
    public double? QueryAvgDuration
    {
        get => _queryAvgDuration;
        set => this.RaiseAndSetIfChanged(ref _queryAvgDuration, value);
    }

    [Display(AutoGenerateField = false)]
    public WorkflowStatusEnum Status
    {
        get => _status;
        set => this.RaiseAndSetIfChanged(ref _status, value);
    }

    #endregion

    #region Methods

    /// <summary>
    /// Forwards the non-generic interface call to the typed GetModel, so both paths build the same
    /// model.
    /// </summary>
    IUniqueItem IPollingViewEntity.GetModel(IUniqueItem parent) => GetModel(parent);

    public async Task Save(short? areaId = null) => await Saving(areaId);

    /// <summary>
    /// Does nothing by default; derived classes override it to persist, and Save passes areaId
    /// through unchanged.
    /// </summary>
    protected virtual Task Saving(short? areaId = null) => Task.CompletedTask;

    public T GetModel(IUniqueItem parent)
    {
        var result = InitializeModel();
        result.Identifier = Identifier;
        result.Name = Name;
        result.AutoStart = AutoStart;
        result.Parent = parent;
        // Each child builds its model with result as its parent, so the whole subtree points back
        // to this new model.
        result.Children = Children.Select(x => x.GetModel(result)).ToList();
        // SortedDictionary yields ascending keys, so each insert happens after the
        // lower-positioned ones and lands at its original index. Example: saved [A, X, B] with X
        // unwrapped at key 1 gives wrapped [A', B'], then Insert(1) restores [A', X, B'].
        foreach (var unwrapped in UnwrappedChildren)
        {
            // The stored item itself is reused, not copied, so each GetModel call reassigns its
            // Parent to the newest model.
            unwrapped.Value.Parent = result;
            // Math.Min clamps keys beyond the end: key 5 with two children appends at index 2
            // instead of throwing.
            result.Children.Insert(Math.Min(unwrapped.Key, result.Children.Count), unwrapped.Value);
        }

        return result;
    }

    public void UpdateStats(PollingStatsEntity stats)
    {
        TotalReads = stats.TotalReads;
        TotalWrites = stats.TotalWrites;
        TotalQueries = stats.TotalQueries;
        GoodReads = stats.GoodReads;
        GoodWrites = stats.GoodWrites;
        GoodQueries = stats.GoodQueries;
        // A missing bad count becomes 0 when the matching total is present and stays null when the
        // total is also missing, so the grid shows 0 rather than blank for polled-but-clean nodes.
        BadReads = stats.BadReads ?? (stats.TotalReads.HasValue ? 0 : (int?)null);
        BadWrites = stats.BadWrites ?? (stats.TotalWrites.HasValue ? 0 : (int?)null);
        BadQueries = stats.BadQueries ?? (stats.TotalQueries.HasValue ? 0 : (int?)null);
        ReadDuration = stats.ReadDuration;
        // Lifted nullable arithmetic gives null when TotalReads is null. Example: 5 bad of 100
        // gives 1 - 0.05 = 0.95. A total of 0 makes the double division yield NaN or infinity
        // instead of throwing.
        ReadPercentage = 1d - ((stats.BadReads ?? 0) * 1d / stats.TotalReads);
        // A missing duration counts as 0, but a missing total still yields null. Example: 250 over
        // 100 reads gives 2.5 in the stats' own units.
        ReadAvgDuration = (stats.ReadDuration ?? 0d) / stats.TotalReads;
        WriteDuration = stats.WriteDuration;
        WritePercentage = 1d - ((stats.BadWrites ?? 0) * 1d / stats.TotalWrites);
        WriteAvgDuration = (stats.WriteDuration ?? 0d) / stats.TotalWrites;
        QueryDuration = stats.QueryDuration;
        QueryPercentage = 1d - ((stats.BadQueries ?? 0) * 1d / stats.TotalQueries);
        QueryAvgDuration = (stats.QueryDuration ?? 0d) / stats.TotalQueries;
        // Setting Status re-evaluates the CanExecute streams of all three commands built in the
        // constructor.
        Status = stats.Status;
    }

    #endregion
}
