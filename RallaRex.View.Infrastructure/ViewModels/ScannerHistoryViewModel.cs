namespace RallaRex.View.Infrastructure.ViewModels
{
    using DynamicData;
    using RallaRex.Interfaces;
    using RallaRex.View.Interfaces;
    using Prism.Regions;
    using ReactiveUI;
    using Serilog;
    using System;
    using System.Collections.ObjectModel;
    using System.Reactive;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using Telerik.Windows.Controls.Docking;

    /// <summary>
    /// Represents a scanner history ViewModel.
    /// </summary>
    public class ScannerHistoryViewModel : ReactiveScreen
    {
        private readonly IObservableAggregator _aggregator;
        private readonly SourceList<string> _list;
        private ReadOnlyObservableCollection<string> _collection;
        private string _selectedItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScannerHistoryViewModel"/> class.
        /// </summary>
        /// <param name="scannerService">The scanner service.</param>
        /// <param name="aggregator">The aggregator.</param>
        /// <param name="logger">The logger.</param>
        /// <param name="dialogService">The dialog service.</param>
        /// <param name="desktopAlertService">The desktop alert service.</param>
        public ScannerHistoryViewModel(IScannerService scannerService,
            IObservableAggregator aggregator,
            ILogger logger,
            IDialogService dialogService,
            IDesktopAlertService desktopAlertService)
            : base("Scanner History", logger, dialogService, desktopAlertService)
        {
            this._aggregator = aggregator;

            this.SetDockState(DockState.DockedRight);

            // The source list keeps every scan, repeats included. DistinctValues shows each value
            // once: adding "A", "B", "A" holds three items but displays A and B.
            this._list = new SourceList<string>();
            var listSubscription = this._list.Connect()
                .DistinctValues(x => x)
                .ObserveOnDispatcher()
                .Bind(out this._collection)
                .DisposeMany()
                .Subscribe();
            // Tied to the screen's CompositeDisposable so the pipeline stops when the screen is
            // disposed.
            this.CompositeDisposable.Add(listSubscription);

            this.AddCommand = ReactiveCommand.Create<string>(Add);
            this.ClearCommand = ReactiveCommand.Create(Clear);
            this.RemoveCommand = ReactiveCommand.Create<string>(Remove);
            this.SelectedCommand = ReactiveCommand.Create<string>(Select);
            // Every parsed scan from the service is added automatically until the screen is
            // disposed.
            var parseSubscription = scannerService.ParseObservable.InvokeCommand(this.AddCommand);
            this.CompositeDisposable.Add(parseSubscription);
            // Publishes the selection through the aggregator on each change. Because WhenAnyValue
            // emits on subscribe, it also publishes once at construction with the initial null.
            this.WhenAnyValue(x => x.SelectedItem).InvokeCommand(this.SelectedCommand);
        }

        /// <summary>
        /// Gets the selected command.
        /// </summary>
        public ReactiveCommand<string, Unit> SelectedCommand { get; }
        private void Select(string str)
        {
            this._aggregator.PublishEvent(str);
        }

        /// <summary>
        /// Gets the clear command.
        /// </summary>
        public ReactiveCommand<Unit, Unit> ClearCommand { get; }
        /// <summary>
        /// Clearing the source list also empties the distinct collection.
        /// </summary>
        private void Clear()
        {
            this._list.Clear();
        }

        /// <summary>
        /// Gets the remove command.
        /// </summary>
        public ReactiveCommand<string, Unit> RemoveCommand { get; }
        /// <summary>
        /// SourceList removes only one occurrence. If "A" was added twice, one Remove("A") leaves a
        /// copy, and A stays visible.
        /// </summary>
        private void Remove(string str)
        {
            this._list.Remove(str);
        }

        /// <summary>
        /// Gets the add command.
        /// </summary>
        public ReactiveCommand<string, Unit> AddCommand { get; }
        private void Add(string str)
        {
            this._list.Add(str);
        }

        /// <summary>
        /// Gets or sets the collection.
        /// </summary>
        public ReadOnlyObservableCollection<string> Collection
        {
            get => this._collection;
            set => this.RaiseAndSetIfChanged(ref this._collection, value);
        }

        /// <summary>
        /// Gets or sets the selected item.
        /// </summary>
        public string SelectedItem
        {
            get => this._selectedItem;
            set => this.RaiseAndSetIfChanged(ref this._selectedItem, value);
        }
    }
}
