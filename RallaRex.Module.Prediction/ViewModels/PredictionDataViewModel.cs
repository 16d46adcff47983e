/*
 * Exposes the rows of each published CorrelationDataModel as an untyped collection. The
 * aggregator's CorrelationDataModel event invokes BindCommand, which replaces the source list's
 * contents in one edit. The constructor pipeline carries that change to Collection on the
 * main-thread scheduler.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using DynamicData;
using DynamicData.Binding;
using RallaRex.Infrastructure.Services;
using RallaRex.Interfaces;
using RallaRex.Module.Prediction.Views;
using RallaRex.View.Infrastructure;
using RallaRex.View.Interfaces;
using ReactiveUI;

namespace RallaRex.Module.Prediction.ViewModels
{
    public class PredictionDataViewModel:ReactiveObject
    {
        private ReadOnlyObservableCollection<object> _collection;
        private readonly SourceList<object> _sourceList;

        public PredictionDataViewModel(IReactiveEventAggregator eventAggregator,
            ISchedulerProvider schedulerProvider)
        {
            if (eventAggregator == null)
                throw new ArgumentNullException(nameof(eventAggregator));
            if (schedulerProvider == null)
                throw new ArgumentNullException(nameof(schedulerProvider));

            _sourceList = new SourceList<object>();

            _sourceList.Connect()
                .ObserveOn(schedulerProvider.MainThread)
                .Bind(out _collection)
                .DisposeMany()
                .Subscribe();

            BindCommand =
                ReactiveCommand.Create<Models.CorrelationDataModel>(Bind);

            eventAggregator.GetEvent<Models.CorrelationDataModel>()
                .InvokeCommand(BindCommand);
        }

        /// <summary>
        /// This property has a public setter. Replacing it does not change what the aggregator
        /// triggers, because InvokeCommand captured the instance created in the constructor.
        /// </summary>
        public ReactiveCommand<Models.CorrelationDataModel,Unit> BindCommand { get; set; }

        private void Bind(Models.CorrelationDataModel obj)
        {
            _sourceList.Edit(inner =>
            {
                inner.Clear();
                // OfType<object> yields the rows as objects and skips null entries, since null
                // never passes the type test: [a, null, b] adds only a and b.
                inner.AddRange(obj.Data.OfType<object>());
            });
        }

        public ReadOnlyObservableCollection<object> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }
    }
}
