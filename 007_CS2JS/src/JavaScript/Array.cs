/*
 * Models a JavaScript array on .NET over a List<T>. length, push and the indexer map to Count, Add
 * and the list indexer, and enumeration uses the list's own enumerator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CS2JS.Attributes;

namespace CS2JS.JavaScript
{
    public class Array<T> : JavaScriptObject, IEnumerable<T>
    {
        private readonly List<T> _items;

        public int length => _items.Count;

        public Array()
        {
            _items = new List<T>();
        }

        public Array(T[] items)
        {
            // List<T> copies the items, so later changes to the passed array are not seen here. A
            // null array throws ArgumentNullException.
            _items = new List<T>(items);
        }

        public void push(T e)
        {
            _items.Add(e);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        public T this[int index]
        {
            // An index outside 0 to length - 1 throws ArgumentOutOfRangeException, for reads and
            // for writes.
            get { return _items[index]; }
            set { _items[index] = value; }
        }

    }
}
