/*
 * Wraps a private List<T> and forwards every read to it. Add, Insert, RemoveAt (and Remove through
 * it) and Clear each change the list first and then raise CollectionChanged, so handlers already
 * see the new contents. Add and remove notifications carry a one-item list and the affected index.
 * Clear sends a Reset. Assigning through the indexer changes the list without any notification.
 */
using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace CS2JS.DotNet
{
    public class ObservableCollection<T> : IEnumerable<T>, IEnumerable, IList<T>, ICollection<T>, INotifyCollectionChanged
    {
        public int Count { get => _items.Count; }
        public bool IsReadOnly { get => false; }

        readonly List<T> _items;

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public ObservableCollection()
        {
            _items = new List<T>();
        }

        /// <summary>
        /// Reads and writes go straight to the list, and out-of-range indexes throw from
        /// List&lt;T&gt;. The setter raises no CollectionChanged event.
        /// </summary>
        public T this[int index]
        {
            get
            {
                return _items[index];
            }
            set
            {
                _items[index] = value;
            }
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        /// <summary>
        /// The index is read before adding, so it is the new item's position; with Count 3 the
        /// event reports index 3.
        /// </summary>
        public void Add(T e)
        {
            var index = _items.Count;
            var list = new List<Object> { e };

            _items.Add(e);
            TriggerChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list, index));
        }

        /// <summary>
        /// An index outside 0..Count-1 is ignored, with no exception and no event. The item is
        /// copied into the event list before removal so that handlers can see what was removed.
        /// </summary>
        public void RemoveAt(int index)
        {
            if (0 <= index && index < _items.Count)
            {
                var list = new List<Object> { _items[index] };

                _items.RemoveAt(index);
                TriggerChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, list, index));
            }
        }

        public int IndexOf(T item)
        {
            return _items.IndexOf(item);
        }

        /// <summary>
        /// There is no bounds check here, so an invalid index throws from List&lt;T&gt;.Insert
        /// before any event is raised. The change is reported as an Add at the given index.
        /// </summary>
        public void Insert(int index, T item)
        {
            var list = new List<Object> { item };

            _items.Insert(index, item);
            TriggerChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list, index));
        }

        /// <summary>
        /// A Reset carries no items or index, so listeners must rebuild from the current contents.
        /// </summary>
        public void Clear()
        {
            _items.Clear();
            TriggerChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public bool Contains(T item)
        {
            return _items.Contains(item);
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            _items.CopyTo(array, arrayIndex);
        }

        /// <summary>
        /// Removes only the first matching item, found through List&lt;T&gt;.IndexOf. Going through
        /// RemoveAt raises exactly one Remove event.
        /// </summary>
        public bool Remove(T item)
        {
            int i = _items.IndexOf(item);

            if (0 <= i)
            {
                RemoveAt(i);
                return true;
            }

            return false;
        }

        /// <summary>
        /// The event field stays null until a handler subscribes, which is why it is checked first.
        /// Handlers run synchronously inside the mutating call.
        /// </summary>
        void TriggerChanged(NotifyCollectionChangedEventArgs e)
        {
            if (CollectionChanged != null)
            {
                CollectionChanged(this, e);
            }
        }
    }
}
