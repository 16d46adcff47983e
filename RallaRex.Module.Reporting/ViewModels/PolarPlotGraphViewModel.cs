/*
 * Shows one stored measurement cycle as a polar chart and saves the chart as a PNG image.
 * Navigation puts the cycle id into CycleId. A reactive pipeline in the constructor turns each new
 * id into a run of PopulateCommand. Populate reads the cycle's JSON text, deserializes it, fills
 * the summary properties, and rebuilds six bound lists of polar points. ExportCommand renders a
 * view element to a PNG file chosen in a save dialog. IsBusy is true while either command is
 * running.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media.Imaging;
using RallaRex.Database.Interfaces;
using RallaRex.Interfaces;
using RallaRex.Interfaces.Models;
using Newtonsoft.Json;
using Prism.Regions;
using ReactiveUI;
using ReactiveUI.Legacy;
using SystemInterface.IO;
using Telerik.Windows.Controls.Chart;
using Telerik.Windows.Media.Imaging;
using File = System.IO.File;

namespace RallaRex.Module.Reporting.ViewModels
{
    public class PolarPlotGraphViewModel : ReactiveObject, INavigationAware
    {
        /// <summary>
        /// Gives Populate the stored JSON text for a cycle id.
        /// </summary>
        private readonly IJsonDataAccess _dataAccess;
        private readonly IJsonSettings _settings;
        private readonly IDialogService _dialogService;
        private readonly IFile _file;
        /// <summary>
        /// Backing field for CycleId; every change to it starts a new load through the pipeline
        /// built in the constructor.
        /// </summary>
        private int _cycleId;

        public PolarPlotGraphViewModel(IJsonDataAccess dataAccess, IJsonSettings settings, IDialogService dialogService, IFile file)
        {
            _dataAccess = dataAccess ?? throw new ArgumentNullException(nameof(dataAccess));
            _settings = settings ?? throw new ArgumentNullException(nameof(settings));
            _dialogService = dialogService ?? throw new ArgumentNullException(nameof(dialogService));
            _file = file ?? throw new ArgumentNullException(nameof(file));

            // The pipeline below runs Populate through this command, and Catch swaps a failed run
            // for an empty sequence, so one bad cycle does not end the Concat chain or block later
            // ids.
            PopulateCommand = ReactiveCommand.CreateFromTask<int>(Populate);

            ExportCommand = ReactiveCommand.CreateFromTask<FrameworkElement>(Export);
            // Exporting mirrors ExportCommand.IsExecuting, so the view can tell an export apart
            // from a load.
            _exportingPropertyHelper = ExportCommand.IsExecuting.ToProperty(this, nameof(Exporting), initialValue: false);

            // Either command running is enough to make IsBusy true; initialValue covers the time
            // before both sources have emitted.
            _isBusyPropertyHelper = PopulateCommand.IsExecuting.CombineLatest(ExportCommand.IsExecuting, (b1, b2) => b1 || b2)
                .ToProperty(this, nameof(IsBusy), initialValue: false);

            // WhenAnyValue also emits the current value at subscription, so PopulateCommand runs
            // once for cycle 0 during construction.
            // Each id waits for the load before it, so an id set during a load is still loaded.
            this.WhenAnyValue(x => x.CycleId)
                .Select(id => PopulateCommand.Execute(id).Catch(Observable.Empty<Unit>()))
                .Concat()
                .Subscribe();
        }

        /// <summary>
        /// Populate clears and refills these list instances and never replaces them, so views bound
        /// to them stay attached.
        /// </summary>
        private ReactiveList<PolarChartSeries> _valueSeries = new ReactiveList<PolarChartSeries>();
        private ReactiveList<PolarChartSeries> _highSeries = new ReactiveList<PolarChartSeries>();
        private ReactiveList<PolarChartSeries> _lowSeries = new ReactiveList<PolarChartSeries>();
        private ReactiveList<PolarChartSeries> _averageSeries = new ReactiveList<PolarChartSeries>();
        private ReactiveList<PolarChartSeries> _highLimitSeries = new ReactiveList<PolarChartSeries>();
        private ReactiveList<PolarChartSeries> _lowLimitSeries = new ReactiveList<PolarChartSeries>();
        private string _areaName;
        private string _serialNumber;
        private string _partNumber;
        private double _highValue;
        private double _lowValue;
        private double _averageValue;
        private double _highLimit;
        private double _lowLimit;
        /// <summary>
        /// This class never writes ChartMaximum or ChartMinimum after construction, so they keep
        /// these initial values unless set from outside.
        /// </summary>
        private double _chartMaximum = 0.229;
        private double _chartMinimum;
        private readonly ObservableAsPropertyHelper<bool> _isBusyPropertyHelper;
        private readonly ObservableAsPropertyHelper<bool> _exportingPropertyHelper;

        #region Commands

        public ReactiveCommand<FrameworkElement, Unit> ExportCommand { get; }

        private async Task Export(FrameworkElement obj)
        {
            await Task.Delay(1);

            var file = SerialNumber + ".png";
            // The suggested name is SerialNumber plus ".png"; it is just ".png" when no cycle has
            // set a serial number yet.
            var result = _dialogService.SaveFileDialog(initialFileName: file, filter: "Portable Network Graphic Files (*.png)|*.png|All Files (*.*)|*.*", defaultEx: "*.png");
            // A null or false dialog result means the user cancelled, and nothing is written.
            if (!result.result.GetValueOrDefault())
                return;

            // FileMode.Create truncates any existing file at the chosen path before the image is
            // written.
            using (var stream = File.Open(result.fileName, FileMode.Create))
            {
                obj.ExportToImage(stream, new PngBitmapEncoder());
            }
        }


        public ReactiveCommand<int, Unit> PopulateCommand { get; set; }
        /// <summary>
        /// Clears every series first, so a new cycle never mixes its points with the previous
        /// cycle's points.
        /// </summary>
        private async Task Populate(int cycleId)
        {
            ValueSeries.Clear();
            HighSeries.Clear();
            LowSeries.Clear();
            AverageSeries.Clear();
            HighLimitSeries.Clear();
            LowLimitSeries.Clear();

            var data = await _dataAccess.GetAsync(cycleId);
            // When no data comes back, the series stay empty, but the name and value properties
            // keep the previous cycle's values.
            if (string.IsNullOrWhiteSpace(data))
                return;

            // The entity is read with the shared settings from _settings, so its format must match
            // what those settings expect.
            var polarPlotEntity = JsonConvert.DeserializeObject<PolarPlotEntity>(data, _settings.Default);
            AreaName = polarPlotEntity.AreaName;
            SerialNumber = polarPlotEntity.SerialNumber;
            PartNumber = polarPlotEntity.PartNumber;
            // A stored value of zero counts as unset and is worked out from the readings. For
            // example, readings {1, 3, 2} with HighValue 0 give HighValue 3, LowValue 1 and
            // AverageValue 2.
            HighValue = polarPlotEntity.HighValue == 0 ? polarPlotEntity.Values.Max() : polarPlotEntity.HighValue;
            LowValue = polarPlotEntity.LowValue == 0 ? polarPlotEntity.Values.Min() : polarPlotEntity.LowValue;
            AverageValue = polarPlotEntity.AverageValue == 0 ? polarPlotEntity.Values.Average() : polarPlotEntity.AverageValue;
            // The limits have no such fallback; a zero limit is drawn as a zero-radius series.
            HighLimit = polarPlotEntity.HighLimit;
            LowLimit = polarPlotEntity.LowLimit;

            // The readings are spread evenly over the circle. For example, 8 readings give 45°
            // steps and 7 readings give steps of about 51.43°.
            var angle = 360.0 / polarPlotEntity.Values.Length;
            for (var i = 0; i < polarPlotEntity.Values.Length; i++)
            {
                var value = polarPlotEntity.Values[i];
                // Readings are clamped into the LowValue to HighValue range before plotting. For
                // example, with HighValue 2.5 a reading of 3 is drawn at 2.5, so a stored high
                // below the true maximum flattens the trace.
                if (value > HighValue)
                    value = HighValue;
                if (value < LowValue)
                    value = LowValue;
                ValueSeries.Add(new PolarChartSeries(i * angle, value, 3));

                // These series repeat one constant radius at every reading angle, so each one
                // draws a ring that the value trace is compared against.
                HighSeries.Add(new PolarChartSeries(i * angle, HighValue, 3));
                LowSeries.Add(new PolarChartSeries(i * angle, LowValue, 3));
                AverageSeries.Add(new PolarChartSeries(i * angle, AverageValue, 3));

                HighLimitSeries.Add(new PolarChartSeries(i * angle, HighLimit, 3));
                LowLimitSeries.Add(new PolarChartSeries(i * angle, LowLimit, 3));
            }
        }

        #endregion

        #region Event Handlers

        public void OnNavigatedTo(NavigationContext navigationContext)
        {
            // The CycleId parameter must hold a boxed int, or this cast throws.
            CycleId = (int)navigationContext.Parameters["CycleId"];
        }


        public bool IsNavigationTarget(NavigationContext navigationContext)
        {
            // Returning true makes Prism reuse this instance for every request to this view, so a
            // new cycle arrives through OnNavigatedTo instead of a new view model.
            return true;
        }

        public void OnNavigatedFrom(NavigationContext navigationContext)
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// Private, so only navigation sets it. RaiseAndSetIfChanged raises nothing for an equal
        /// value, so navigating again to the cycle already shown does not reload it.
        /// </summary>
        private int CycleId
        {
            get => _cycleId;
            set => this.RaiseAndSetIfChanged(ref _cycleId, value);
        }

        public ReactiveList<PolarChartSeries> ValueSeries
        {
            get => _valueSeries;
            set => this.RaiseAndSetIfChanged(ref _valueSeries, value);
        }

        public ReactiveList<PolarChartSeries> HighSeries
        {
            get => _highSeries;
            set => this.RaiseAndSetIfChanged(ref _highSeries, value);
        }

        public ReactiveList<PolarChartSeries> LowSeries
        {
            get => _lowSeries;
            set => this.RaiseAndSetIfChanged(ref _lowSeries, value);
        }

        public ReactiveList<PolarChartSeries> AverageSeries
        {
            get => _averageSeries;
            set => this.RaiseAndSetIfChanged(ref _averageSeries, value);
        }

        public ReactiveList<PolarChartSeries> HighLimitSeries
        {
            get => _highLimitSeries;
            set => this.RaiseAndSetIfChanged(ref _highLimitSeries, value);
        }

        public ReactiveList<PolarChartSeries> LowLimitSeries
        {
            get => _lowLimitSeries;
            set => this.RaiseAndSetIfChanged(ref _lowLimitSeries, value);
        }

        public string AreaName
        {
            get => _areaName;
            set => this.RaiseAndSetIfChanged(ref _areaName, value);
        }

        public string SerialNumber
        {
            get => _serialNumber;
            set => this.RaiseAndSetIfChanged(ref _serialNumber, value);
        }

        public string PartNumber
        {
            get => _partNumber;
            set => this.RaiseAndSetIfChanged(ref _partNumber, value);
        }

        public double HighValue
        {
            get => _highValue;
            set => this.RaiseAndSetIfChanged(ref _highValue, value);
        }

        public double LowValue
        {
            get => _lowValue;
            set => this.RaiseAndSetIfChanged(ref _lowValue, value);
        }

        public double AverageValue
        {
            get => _averageValue;
            set => this.RaiseAndSetIfChanged(ref _averageValue, value);
        }

        public double HighLimit
        {
            get => _highLimit;
            set => this.RaiseAndSetIfChanged(ref _highLimit, value);
        }

        public double LowLimit
        {
            get => _lowLimit;
            set => this.RaiseAndSetIfChanged(ref _lowLimit, value);
        }


        public double ChartMaximum
        {
            get => _chartMaximum;
            set => this.RaiseAndSetIfChanged(ref _chartMaximum, value);
        }

        public double ChartMinimum
        {
            get => _chartMinimum;
            set => this.RaiseAndSetIfChanged(ref _chartMinimum, value);
        }

        /// <summary>
        /// Bound by the view to show progress. It is true during both loading and exporting.
        /// </summary>
        public bool IsBusy => _isBusyPropertyHelper.Value;

        public bool Exporting => _exportingPropertyHelper.Value;

        #endregion

    }
}
