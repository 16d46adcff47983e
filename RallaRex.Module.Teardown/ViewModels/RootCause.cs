/*
 * Turns flat root-cause records into a tree of view models for display. Each RootCause row names
 * its parent by id, and each RootCauseViewModel wraps one tree node and builds the chain of
 * reasons from the root down to it, joined by " -> ". Each view model sets up the same live
 * DynamicData pipeline for its own node's children, so the whole subtree is built recursively.
 * Every child list is sorted by DisplayString and updated on the scheduler's main thread.
 */
using System;
using System.Collections.ObjectModel;
using System.Reactive.Linq;

using DynamicData;
using DynamicData.Binding;

using ReactiveUI;

namespace RallaRex.Module.Teardown.ViewModels
{
    /// <summary>
    /// Wrapper class to load available RootCause options from <c>Core.RootCauseReason</c>
    /// </summary>
    public class RootCause
    {
        /// <summary>
        /// Key for the record; child rows point to it through ParentRootCauseId.
        /// </summary>
        public short RootCauseId { get; set; }
        public short ParentRootCauseId { get; set; }
        public string RootCauseReason { get; set; }
    }

    public class RootCauseViewModel : ReactiveUI.ReactiveObject
    {
        #region Fields

        private string _displayString;
        private string _displayStringPath;
        private ReadOnlyObservableCollection<RootCauseViewModel> _collection;

        #endregion Fields

        #region Constructors

        public RootCauseViewModel(Node<RootCause, short> node, RallaRex.Interfaces.ISchedulerProvider schedulerProvider)
        {
            // Set the Display String properties.
            this.DisplayString = node.Item.RootCauseReason;
            this.DisplayStringPath = GetDisplayStringPath(node);
            
            // Each child node gets its own view model, which repeats this pipeline for its own
            // children. Sorting by DisplayString orders siblings alphabetically, and ObserveOn
            // ensures the bound collection changes only on the main thread.
            node.Children.Connect()
                .Transform(x => new RootCauseViewModel(x, schedulerProvider))
                .Sort(SortExpressionComparer<RootCauseViewModel>.Ascending(x => x.DisplayString))
                .ObserveOn(schedulerProvider.MainThread)
                .Bind(out _collection)
                .Subscribe();
        }

        #endregion Constructors

        #region Methods

        /// <summary>
        /// Walks parent links up to the root and prefixes each parent's reason; for example, a node
        /// "Seal" under "Leak" under "Hydraulic" gives "Hydraulic -&gt; Leak -&gt; Seal".
        /// </summary>
        private static string GetDisplayStringPath(Node<RootCause, short> node)
        {
            // Gather the current display string.
            var result = node.Item.RootCauseReason;

            // If we should continue looking up, recurse.
            if (node.Parent.HasValue)
                result = GetDisplayStringPath(node.Parent.Value) + " -> " + result;

            return result;
        }

        #endregion Methods

        #region Properties

        public string DisplayString
        {
            get => _displayString;
            set => this.RaiseAndSetIfChanged(ref _displayString, value);
        }

        public string DisplayStringPath
        {
            get => _displayStringPath;
            set => this.RaiseAndSetIfChanged(ref _displayStringPath, value);
        }

        /// <summary>
        /// Bind in the constructor assigns the backing field directly, so no property change is
        /// raised for it; later updates reach the view through the collection's own change events.
        /// </summary>
        public ReadOnlyObservableCollection<RootCauseViewModel> Collection
        {
            get => _collection;
            set => this.RaiseAndSetIfChanged(ref _collection, value);
        }

        #endregion Properties
    }
}
