// Stand-in for ReactiveUI.Legacy's ReactiveList<T> (working): an observable collection that reports
// property changes of its items through ItemChanged and can hold back its notifications.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Reactive.Disposables;
using System.Reactive.Subjects;

namespace ReactiveUI.Legacy
{
    /// <summary>
    /// ReactiveUI's list does not derive from ObservableCollection and also offers ItemsAdded,
    /// ItemsRemoved, ItemChanging, Changed and count observables; only ItemChanged is kept here.
    /// </summary>
    public class ReactiveList<T> : ObservableCollection<T>
    {
        private readonly Subject<IReactivePropertyChangedEventArgs<T>> _itemChanged =
            new Subject<IReactivePropertyChangedEventArgs<T>>();

        private bool _changeTrackingEnabled;
        private int _suppressCount;

        public ReactiveList()
        {
        }

        public ReactiveList(IEnumerable<T> items) : base(items ?? new T[0])
        {
        }

        /// <summary>
        /// Emits a change of an item's property while change tracking is on.
        /// </summary>
        public IObservable<IReactivePropertyChangedEventArgs<T>> ItemChanged => _itemChanged;

        public bool IsEmpty => Count == 0;

        public bool ChangeTrackingEnabled
        {
            get => _changeTrackingEnabled;
            set
            {
                if (_changeTrackingEnabled == value)
                {
                    return;
                }

                _changeTrackingEnabled = value;
                foreach (var item in Items)
                {
                    Track(item, value);
                }
            }
        }

        public void AddRange(IEnumerable<T> items)
        {
            using (SuppressChangeNotifications())
            {
                foreach (var item in items)
                {
                    Add(item);
                }
            }
        }

        /// <summary>
        /// Holds back collection and item notifications until the last token is disposed, then raises one reset.
        /// </summary>
        public IDisposable SuppressChangeNotifications()
        {
            _suppressCount++;
            return Disposable.Create(() =>
            {
                if (--_suppressCount == 0)
                {
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
                    OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
                    OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
            });
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            Track(item, _changeTrackingEnabled);
        }

        protected override void RemoveItem(int index)
        {
            Track(this[index], false);
            base.RemoveItem(index);
        }

        protected override void SetItem(int index, T item)
        {
            Track(this[index], false);
            base.SetItem(index, item);
            Track(item, _changeTrackingEnabled);
        }

        protected override void ClearItems()
        {
            foreach (var item in Items)
            {
                Track(item, false);
            }

            base.ClearItems();
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            if (_suppressCount == 0)
            {
                base.OnCollectionChanged(e);
            }
        }

        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            if (_suppressCount == 0)
            {
                base.OnPropertyChanged(e);
            }
        }

        private void Track(T item, bool attach)
        {
            if (item is INotifyPropertyChanged notifying)
            {
                notifying.PropertyChanged -= OnItemPropertyChanged;
                if (attach)
                {
                    notifying.PropertyChanged += OnItemPropertyChanged;
                }
            }
        }

        private void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_changeTrackingEnabled && _suppressCount == 0)
            {
                _itemChanged.OnNext(new ReactivePropertyChangedEventArgs<T>((T)sender, e.PropertyName));
            }
        }
    }
}
