namespace RallaRex.View.Infrastructure.ViewModels
{
    using RallaRex.Interfaces;
    using RallaRex.View.Interfaces;
    using RallaRex.View.Interfaces.Enums;
    using RallaRex.View.Interfaces.Models;
    using ReactiveUI;
    using System;
    using System.Collections.Generic;
    using System.Reactive.Disposables;
    using System.Reactive.Linq;
    using System.Windows;

    /// <summary>
    /// Represents a barcode scanner config
    /// </summary>
    public class ScannerConfigurationViewModel : ReactiveObject
    {
        private readonly IScannerCacheService _cacheService;
        private readonly IScannerService _scannerService;
        private IDisposable _settingsDisposable;
        private string _ipAddress;
        private int _portNumber;
        private bool _autoStart;
        private IParser _selectedParser;
        private readonly ObservableAsPropertyHelper<string> _responsePropertyHelper;
        private readonly ObservableAsPropertyHelper<string> _parsePropertyHelper;

        /// <summary>
        /// Initializes a new instance of the <see cref="ScannerConfigurationViewModel" /> class.
        /// </summary>
        /// <param name="cacheService">The cache service.</param>
        /// <param name="scannerService">The scanner service.</param>
        /// <param name="parsers">The list of parsers.</param>
        public ScannerConfigurationViewModel(IScannerCacheService cacheService,
            IScannerService scannerService,
            IEnumerable<IParser> parsers)
        {
            _cacheService = cacheService ?? throw new ArgumentNullException(nameof(cacheService));
            _scannerService = scannerService ?? throw new ArgumentNullException(nameof(scannerService));
            Parsers = parsers ?? throw new ArgumentNullException(nameof(parsers));

            // Start and Stop both require a non-blank address, a non-zero port and a selected
            // parser.
            var canStart = this.WhenAnyValue(x => x.IpAddress, x => x.PortNumber, x => x.SelectedParser,
                (s, i, p) => !string.IsNullOrWhiteSpace(s) && i != 0 && SelectedParser != null);

            // Start is enabled only while the socket state is Close (nothing happened yet) or
            // Stopped (after a stop or a failed start), and Stop only while it is Connected, so
            // in any other state both are disabled. State changes are observed on
            // the dispatcher because they drive CanExecute for bound buttons.
            StartCommand = ReactiveCommand.Create(Start, canStart.CombineLatest(_scannerService.StateObservable.ObserveOnDispatcher(),
                (b, state) => b && (state == AsyncSocketState.Close || state == AsyncSocketState.Stopped)));

            StopCommand = ReactiveCommand.Create(Stop, canStart.CombineLatest(_scannerService.StateObservable.ObserveOnDispatcher(),
                (b, state) => b && state == AsyncSocketState.Connected));

            SaveCommand = ReactiveCommand.Create<Window>(Save);

            // Every emission of cached settings overwrites the bound fields, including edits that
            // have not been saved.
            _settingsDisposable = _cacheService.SettingsObservable
                .Subscribe(x =>
                {
                    IpAddress = x.IpAddress;
                    PortNumber = x.PortNumber;
                    // Setting the parser here also reaches the scanner service through the
                    // WhenAnyValue subscription below.
                    SelectedParser = x.Parser;
                    AutoStart = x.AutoStart;
                });

            // Response and Parse mirror the service's latest values. Both are null until the first
            // emission.
            _scannerService.ResponseObservable.ToProperty(this, model => model.Response, out _responsePropertyHelper);
            _scannerService.ParseObservable.ToProperty(this, model => model.Parse, out _parsePropertyHelper);

            // Keeps the service's parser in step with the selection. WhenAnyValue emits the
            // current value on subscribe, so the service gets whatever is selected at
            // construction, which is null if nothing is selected yet.
            this.WhenAnyValue(x => x.SelectedParser).Subscribe(x => _scannerService.Parser = x);
        }

        /// <summary>
        /// Gets the save command.
        /// </summary>
        public ReactiveCommand<Window, System.Reactive.Unit> SaveCommand { get; }

        /// <summary>
        /// The window is required because a successful save closes it. If the cache save throws,
        /// the window stays open.
        /// </summary>
        private void Save(Window window)
        {
            if (window == null)
            {
                throw new ArgumentNullException(nameof(window));
            }

            var entity = new ScannerEntity
            {
                IpAddress = IpAddress,
                PortNumber = PortNumber,
                AutoStart = AutoStart,
                Parser = SelectedParser,
            };
            _cacheService.Save(entity);
            window.Close();
        }

        /// <summary>
        /// Gets the stop command.
        /// </summary>
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> StopCommand { get; }

        private void Stop()
        {
            _scannerService.Stop();
        }

        /// <summary>
        /// Gets the start command.
        /// </summary>
        public ReactiveCommand<System.Reactive.Unit, System.Reactive.Unit> StartCommand { get; }

        private void Start()
        {
            _scannerService.Start(IpAddress, PortNumber, SelectedParser, 30, 5);
        }

        /// <summary>
        /// Gets or sets the ip address.
        /// </summary>
        public string IpAddress
        {
            get => _ipAddress;
            set => this.RaiseAndSetIfChanged(ref _ipAddress, value);
        }

        /// <summary>
        /// Gets or sets the port number.
        /// </summary>
        public int PortNumber
        {
            get => _portNumber;
            set => this.RaiseAndSetIfChanged(ref _portNumber, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [auto start].
        /// </summary>
        public bool AutoStart
        {
            get => _autoStart;
            set => this.RaiseAndSetIfChanged(ref _autoStart, value);
        }

        /// <summary>
        /// Gets the parsers.
        /// </summary>
        public IEnumerable<IParser> Parsers { get; }

        /// <summary>
        /// Gets or sets the selected parser.
        /// </summary>
        public IParser SelectedParser
        {
            get => _selectedParser;
            set => this.RaiseAndSetIfChanged(ref _selectedParser, value);
        }

        /// <summary>
        /// Gets the response.
        /// </summary>
        public string Response => _responsePropertyHelper.Value;

        /// <summary>
        /// Gets the parse.
        /// </summary>
        public string Parse => _parsePropertyHelper.Value;
    }
}
