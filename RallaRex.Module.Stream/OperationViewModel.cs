/*
 * Builds the view model for one operation's replays. It regroups them by area name, wraps each
 * area group in an AreaViewModel, drops the buffer area, sorts the rest by name and binds them on
 * the main thread. Area view models that are removed get disposed. Dispose tears down the pipeline
 * and the Buffer property helper together.
 */
using DynamicData;
using DynamicData.Binding;
using RallaRex.Interfaces;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.Reactive;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace RallaRex.Module.Stream
{
    public class OperationViewModel : ReactiveUI.ReactiveObject, IDisposable
    {
        #region Fields

        private readonly CompositeDisposable _disposable;
        private readonly ReactiveUI.ObservableAsPropertyHelper<int> _bufferPropertyHelper;
        private ReadOnlyObservableCollection<AreaViewModel> _collection;

        #endregion Fields

        #region Constructors

        public OperationViewModel(ISchedulerProvider schedulerProvider, IGroup<Replay, string, string> grp)
        {
            OperationName = grp.Key;

            // The helper returned here is kept in the composite, so it is disposed along with the
            // pipeline.
            var buffer = Observable.Return(0)
                .ToProperty(this, x => x.Buffer, out _bufferPropertyHelper);

            var subscription =
                grp.Cache.Connect()
                    .Group(x => x.AreaName)
                    .Transform(x => new AreaViewModel(schedulerProvider, x))
                    .Filter(x => x.AreaName.Equals(Constants.BufferAreaName) == false)
                    .Sort(SortExpressionComparer<AreaViewModel>
                        .Ascending(x => x.AreaName))
                    .ObserveOn(schedulerProvider.MainThread)
                    .Bind(out _collection)
                    .DisposeMany()
                    .Subscribe();

            _disposable = new CompositeDisposable(subscription, buffer);
        }

        #endregion Constructors

        #region Properties

        public string OperationName { get; }

        public int Buffer => _bufferPropertyHelper.Value;

        public ReadOnlyObservableCollection<AreaViewModel> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }

        #endregion Properties

        #region Methods

        public void Dispose()
        {
            _disposable?.Dispose();
        }

        #endregion Methods
    }
}
