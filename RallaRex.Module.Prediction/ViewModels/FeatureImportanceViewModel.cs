/*
 * Turns each published FeatureImportanceModel into a filtered, sorted list of per-column
 * importance rows that a view can bind to. The event aggregator feeds BindCommand, which runs
 * Bind. Bind replaces the whole contents of the source list in one edit. The pipeline built in the
 * constructor then filters and sorts that change set and applies it to Collection on the
 * main-thread scheduler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using DynamicData.Aggregation;
using DynamicData.Binding;
using DynamicData.Kernel;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.Module.Prediction.Models;
using RallaRex.View.Infrastructure;
using RallaRex.View.Interfaces;
using ReactiveUI;

namespace RallaRex.Module.Prediction.ViewModels
{
    public class FeatureImportanceViewModel:ReactiveObject
    {

        private ReadOnlyObservableCollection<FeatureImportanceWrapperViewModel> _collection;
        private readonly SourceList<FeatureImportanceWrapperViewModel> _featureList;

        public FeatureImportanceViewModel(IReactiveEventAggregator eventAggregator,
            ISchedulerProvider schedulerProvider)
        {
            if (eventAggregator == null)
                throw new ArgumentNullException(nameof(eventAggregator));
            if (schedulerProvider == null)
                throw new ArgumentNullException(nameof(schedulerProvider));

            _featureList=new SourceList<FeatureImportanceWrapperViewModel>();
            // Rows whose Mean is zero are dropped, and so are NaN means, because Math.Abs(NaN) > 0
            // is false. The remaining rows are ordered by ascending Mean: means of -0.3, 0.1 and 0
            // show as -0.3, then 0.1. DisposeMany disposes rows that implement IDisposable once
            // they are removed.
            _featureList.Connect(x => Math.Abs(x.Mean) > 0)
                .Sort(SortExpressionComparer<FeatureImportanceWrapperViewModel>.Ascending(x => x.Mean))
                .ObserveOn(schedulerProvider.MainThread)
                .Bind(out _collection)
                .DisposeMany()
                .Subscribe();

            BindCommand =
                ReactiveCommand.Create<FeatureImportanceModel>(Bind);

            eventAggregator.GetEvent<FeatureImportanceModel>()
                .InvokeCommand(BindCommand);

        }

        private void Bind(FeatureImportanceModel model)
        {
            var tempFeatureList=new List<FeatureImportanceWrapperViewModel>();
            // Columns and Statistics are read at the same index, so Statistics needs at least as
            // many entries as Columns. Each column's score is the mean of its RSquared statistic.
            for (int i = 0; i < model.Columns.Length; i++)
            {
                var column = model.Columns[i];
                var score = model.Statistics[i].RSquared.Mean;
                tempFeatureList.Add(new FeatureImportanceWrapperViewModel(column, score));
            }
            // Clear and AddRange inside one Edit reach the pipeline as a single change set, so the
            // bound collection never shows an empty list between two models.
            _featureList.Edit(inner =>
            {
                inner.Clear();
                inner.AddRange(tempFeatureList);
            });
        }

        public ReactiveCommand<FeatureImportanceModel,Unit> BindCommand { get; }

        public ReadOnlyObservableCollection<FeatureImportanceWrapperViewModel> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }
    }
}
