/*
 * Keeps two kinds of regression results for display. The first is live statistics over a
 * replaceable list of PredictionModel entries. The second is metric values copied from single or
 * per-fold RegressionMetrics events. Each statistic is its own Connect subscription on the same
 * source list, aggregated by DynamicData and exposed through an ObservableAsPropertyHelper that
 * reports changes on the main-thread scheduler. Each of the three commands is wired to one event
 * type of the aggregator, so a new prediction set, metric set or fold list replaces the previous
 * one instead of merging with it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using DynamicData;
using DynamicData.Aggregation;
using Microsoft.ML.Data;
using RallaRex.Interfaces;
using RallaRex.Infrastructure.Services;
using RallaRex.Module.Prediction.Models;
using RallaRex.View.Infrastructure;
using RallaRex.View.Interfaces;
using ReactiveUI;


namespace RallaRex.Module.Prediction.ViewModels
{
    /// <summary>
    /// Shows the error statistics over each prediction's Delta, the regression quality metrics and
    /// the cross-validation folds, each fed by its own published event.
    /// </summary>
    public class PredictionAggregateViewModel:ReactiveObject
    {
        /// <summary>
        /// Only BindPrediction changes this list, and it is the sole source of Count, Minimum,
        /// Maximum, Average and StdDev.
        /// </summary>
        private readonly SourceList<PredictionModel> _predictionList;

        private double _rms;
        private double _rSquared;
        private double _lossFn;
        private double _l2;
        private double _l1;
        private IReadOnlyList<KeyValuePair<int, RegressionMetrics>> _folds;


        /// <summary>
        /// The ToProperty calls in the constructor assign these helpers. The read-only statistic
        /// properties just return their current Value.
        /// </summary>
        private readonly ObservableAsPropertyHelper<int> _countPropertyHelper;
        private readonly ObservableAsPropertyHelper<float> _minimumPropertyHelper;
        private readonly ObservableAsPropertyHelper<float> _maximumPropertyHelper;
        private readonly ObservableAsPropertyHelper<float> _averagePropertyHelper;
        private readonly ObservableAsPropertyHelper<double> _stdDevPropertyHelper;

        public PredictionAggregateViewModel(IReactiveEventAggregator eventAggregator,
            ISchedulerProvider schedulerProvider)
        {
            if (eventAggregator == null)
                throw new ArgumentNullException(nameof(eventAggregator));

            if (schedulerProvider == null)
                throw new ArgumentNullException(nameof(schedulerProvider));

            _predictionList = new SourceList<PredictionModel>();

            // Every aggregate has its own Connect subscription, so each one recomputes
            // independently from the same change sets. Each ToProperty gets the main-thread
            // scheduler, so UI bindings receive the notifications on that thread.
            _predictionList.Connect()
                .Count()
                .ToProperty(this, nameof(Count), out _countPropertyHelper, scheduler: schedulerProvider.MainThread);

            // Delta is the only field of PredictionModel that the Minimum, Maximum, Avg and StdDev
            // aggregates read.
            _predictionList.Connect()
                .Minimum(x => x.Delta)
                .ToProperty(this, nameof(Minimum), out _minimumPropertyHelper, scheduler: schedulerProvider.MainThread);

            _predictionList.Connect()
                .Maximum(x => x.Delta)
                .ToProperty(this, nameof(Maximum), out _maximumPropertyHelper, scheduler: schedulerProvider.MainThread);

            _predictionList.Connect()
                .Avg(x => x.Delta)
                .ToProperty(this, nameof(Average), out _averagePropertyHelper, scheduler: schedulerProvider.MainThread);

            _predictionList.Connect()
                .StdDev(x => x.Delta)
                .ToProperty(this, nameof(StdDev), out _stdDevPropertyHelper, scheduler: schedulerProvider.MainThread);

            BindRegressionCommand = ReactiveCommand.Create<RegressionMetrics>(BindRegression);

            eventAggregator.GetEvent<RegressionMetrics>()
                .InvokeCommand(BindRegressionCommand);

            BindPredictionCommand =
                ReactiveCommand.Create<System.Collections.Generic.IEnumerable<PredictionModel>>(BindPrediction);

            eventAggregator.GetEvent<System.Collections.Generic.IEnumerable<PredictionModel>>()
                .InvokeCommand(BindPredictionCommand);

            BindCrossValidationCommand = ReactiveCommand.Create<IEnumerable<RegressionMetrics>>(BindCrossValidation);

            eventAggregator.GetEvent<IEnumerable<RegressionMetrics>>()
                .InvokeCommand(BindCrossValidationCommand);

        }

        public ReactiveCommand<System.Collections.Generic.IEnumerable<PredictionModel>, Unit>
            BindPredictionCommand { get; }

        private void BindPrediction(System.Collections.Generic.IEnumerable<PredictionModel> obj)
        {
            // Clearing and adding in one Edit gives every aggregate a single change set, so Count
            // and the Delta statistics move straight from the old set's values to the new set's.
            _predictionList.Edit(inner =>
            {
                inner.Clear();
                inner.AddRange(obj);
            });
        }

        public ReactiveCommand<RegressionMetrics,Unit> BindRegressionCommand { get; }

        /// <summary>
        /// Copies five metrics into their properties. Each setter raises a change notification only
        /// when its value actually differs.
        /// </summary>
        private void BindRegression(RegressionMetrics obj)
        {
            L1 = obj.MeanAbsoluteError;
            L2 = obj.MeanSquaredError;
            LossFn = obj.LossFunction;
            RSquared = obj.RSquared;
            Rms = obj.RootMeanSquaredError;
        }

        public ReactiveCommand<IEnumerable<RegressionMetrics>, Unit> BindCrossValidationCommand { get; }

        /// <summary>
        /// Keys each fold's metrics by its number, counted from 1.
        /// </summary>
        private void BindCrossValidation(IEnumerable<RegressionMetrics> obj)
        {
            // For three folds the result is [(1, m0), (2, m1), (3, m2)]. ToList materialises the
            // projection once, so reading Folds does not re-enumerate the incoming sequence.
            Folds = obj.Select((x, i) => new KeyValuePair<int, RegressionMetrics>(i + 1, x)).ToList();
        }

        public IReadOnlyList<KeyValuePair<int, RegressionMetrics>> Folds
        {
            get => _folds;
            private set => this.RaiseAndSetIfChanged(ref _folds, value);
        }

        public double Rms
        {
            get => _rms;
            set => this.RaiseAndSetIfChanged(ref _rms, value);
        }

        public double RSquared
        {
            get => _rSquared;
            set => this.RaiseAndSetIfChanged(ref _rSquared, value);
        }

        public double LossFn
        {
            get => _lossFn;
            set => this.RaiseAndSetIfChanged(ref _lossFn, value);
        }

        public double L2
        {
            get => _l2;
            set => this.RaiseAndSetIfChanged(ref _l2, value);
        }

        public double L1
        {
            get => _l1;
            set => this.RaiseAndSetIfChanged(ref _l1, value);
        }

        /// <summary>
        /// StdDev is a double, while the other Delta aggregates are float.
        /// </summary>
        public int Count => _countPropertyHelper.Value;
        public float Minimum => _minimumPropertyHelper.Value;
        public float Maximum => _maximumPropertyHelper.Value;
        public float Average => _averagePropertyHelper.Value;
        public double StdDev => _stdDevPropertyHelper.Value;
    }
}
