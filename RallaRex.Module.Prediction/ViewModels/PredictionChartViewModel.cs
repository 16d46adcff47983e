/*
 * Mirrors the latest published set of PredictionModel entries into a bindable read-only collection
 * for the chart. The aggregator's IEnumerable<PredictionModel> event triggers BindCommand, and
 * Bind swaps the source list's contents. The constructor pipeline then forwards each change set to
 * Collection on the main-thread scheduler.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using DynamicData;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.Module.Prediction.Models;
using RallaRex.View.Infrastructure;
using RallaRex.View.Interfaces;
using ReactiveUI;

namespace RallaRex.Module.Prediction.ViewModels
{
    public class PredictionChartViewModel : ReactiveObject
    {
        private readonly SourceList<PredictionModel> _predictionList;

        private ReadOnlyObservableCollection<PredictionModel> _collection;

        public PredictionChartViewModel(IReactiveEventAggregator eventAggregator,
            ISchedulerProvider schedulerProvider)
        {
            if (eventAggregator == null)
                throw new ArgumentNullException(nameof(eventAggregator));
            if (schedulerProvider == null)
                throw new ArgumentNullException(nameof(schedulerProvider));

            _predictionList = new SourceList<PredictionModel>();

            // Bind creates _collection here and keeps updating that same instance. Because
            // ObserveOn comes first, the collection is only modified on the main thread.
            _predictionList.Connect()
                .ObserveOn(schedulerProvider.MainThread)
                .Bind(out _collection)
                .DisposeMany()
                .Subscribe();

            BindCommand =
                ReactiveCommand.Create<System.Collections.Generic.IEnumerable<PredictionModel>>(Bind);

            eventAggregator.GetEvent<System.Collections.Generic.IEnumerable<PredictionModel>>()
                .InvokeCommand(BindCommand);
        }

        public ReactiveCommand<System.Collections.Generic.IEnumerable<PredictionModel>,Unit> BindCommand { get;}



        private void Bind(System.Collections.Generic.IEnumerable<PredictionModel> obj)
        {
            // Clear plus AddRange in one Edit produces a single change set, so the chart moves
            // from one prediction set to the next without an empty state in between.
            _predictionList.Edit(inner =>
            {
                inner.Clear();
                inner.AddRange(obj);
            });
        }

        public ReadOnlyObservableCollection<PredictionModel> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }
    }
}
