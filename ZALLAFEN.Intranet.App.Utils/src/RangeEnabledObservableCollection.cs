/*
 * Lets a batch of items be added with one Reset notice instead of one Add notice per item.
 * AddRange first calls CheckReentrancy, which throws if a handler is still reacting to an earlier
 * change. It then writes straight into the inner Items list and raises the Count and indexer
 * changes and a Reset, which bound lists take as a full redraw.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace ZALLAFEN.Intranet.App.Utils
{
    /// <summary>
    /// An observable collection that adds many items with a single change notification.
    /// </summary>
    public class RangeEnabledObservableCollection<T> : ObservableCollection<T>
    {
        public RangeEnabledObservableCollection()
        {
        }

        public RangeEnabledObservableCollection(IEnumerable<T> collection)
            : base(collection)
        {
        }

        public void AddRange(IEnumerable<T> items)
        {
            CheckReentrancy();
            foreach (var item in items)
                Items.Add(item);
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
