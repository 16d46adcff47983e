/*
 * Holds the latest published PredictionModel set as a bindable read-only collection. The
 * aggregator's IEnumerable<PredictionModel> event invokes BindCommand, and Bind replaces the
 * source list's contents in one edit. The constructor pipeline applies that change to Collection
 * on the main-thread scheduler. Large replacements reach the view as a collection reset rather
 * than as many single changes.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using DynamicData.Binding;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.Module.Prediction.Models;
using RallaRex.View.Infrastructure;
using RallaRex.View.Interfaces;
using ReactiveUI;

namespace RallaRex.Module.Prediction.ViewModels
{
    public class PredictionCollectionViewModel : ReactiveObject
    {
        private readonly SourceList<PredictionModel> _predictionList;

        private ReadOnlyObservableCollection<PredictionModel> _collection;

        public PredictionCollectionViewModel(IReactiveEventAggregator eventAggregator,
            ISchedulerProvider schedulerProvider)
        {
            if (eventAggregator == null)
                throw new ArgumentNullException(nameof(eventAggregator));
            if (schedulerProvider == null)
                throw new ArgumentNullException(nameof(schedulerProvider));

            _predictionList = new SourceList<PredictionModel>();

            // The 25 is DynamicData's reset threshold for Bind: a change set larger than that is
            // applied to the collection as one reset instead of change by change.
            _predictionList.Connect()
                .ObserveOn(schedulerProvider.MainThread)
                .Bind(out _collection,25)
                .DisposeMany()
                .Subscribe();

            BindCommand =
                ReactiveCommand.Create<System.Collections.Generic.IEnumerable<PredictionModel>>(Bind);

            eventAggregator.GetEvent<System.Collections.Generic.IEnumerable<PredictionModel>>()
                .InvokeCommand(BindCommand);
        }

        public ReactiveCommand<System.Collections.Generic.IEnumerable<PredictionModel>,Unit> BindCommand { get; }


        private void Bind(System.Collections.Generic.IEnumerable<PredictionModel> obj)
        {
            // Clearing and adding inside one Edit sends one change set, so the view never sees an
            // empty list between prediction sets.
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
