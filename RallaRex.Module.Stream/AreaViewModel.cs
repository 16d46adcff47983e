/*
 * Turns one group of replays, keyed by area name, into a sorted observable list of replay view
 * models for binding. The constructor subscribes to the group's cache and reuses each view model
 * on update through TransformWithInlineUpdate. It then sorts by state timestamp and moves changes
 * onto the main-thread scheduler before binding. Dispose ends that subscription.
 */
using DynamicData;
using DynamicData.Binding;
using RallaRex.Interfaces;
using ReactiveUI;
using System;
using System.Collections.ObjectModel;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace RallaRex.Module.Stream
{
    public class AreaViewModel : ReactiveUI.ReactiveObject, IDisposable
    {
        #region Fields

        private readonly CompositeDisposable _disposable;
        private ReadOnlyObservableCollection<ReplayViewModel> _collection;

        #endregion Fields

        #region Constructors

        public AreaViewModel(ISchedulerProvider schedulerProvider, IGroup<Replay, string, string> grp)
        {
            AreaName = grp.Key;

            // The update action calls Initialize on the existing ReplayViewModel, so an updated
            // replay refreshes the same item instead of replacing it, and the following Sort sees
            // that refresh.
            var subscription = grp.Cache
                .Connect()
                .TransformWithInlineUpdate(x =>
                    new ReplayViewModel(x),
                    (model, replay) =>
                        model.Initialize(replay))
                .Sort(SortExpressionComparer<ReplayViewModel>.Ascending(x => x.StateTimestamp))
                .ObserveOn(schedulerProvider.MainThread)
                .Bind(out _collection)
                .Subscribe();

            _disposable = new CompositeDisposable(subscription);
        }

        #endregion Constructors

        #region Properties

        public string AreaName { get; }

        public ReadOnlyObservableCollection<ReplayViewModel> Collection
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
