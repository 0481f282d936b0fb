/*
 * Implements lazy Select and SelectMany. Each enumerable keeps its source and selector, and every
 * GetEnumerator call builds a fresh enumerator. Each enumerator calls Reset in its constructor to
 * take an iterator from the source, then pulls items only when MoveNext is called. SelectMany
 * walks an outer iterator and an inner iterator together. It flattens the selector's results,
 * skips null results, and wraps values that Utility.IsArray reports as arrays in an
 * ArrayEnumerator.
 */
using CS2JS.JavaScript;
using System;
using System.Collections;
using System.Collections.Generic;

namespace CS2JS.DotNet
{
    /// <summary>
    /// Nothing is computed at construction; the source is read only while enumerating.
    /// </summary>
    class SelectEnumerable<T, U> : IEnumerable<U>
    {
        readonly IEnumerable<T> _collection;
        readonly Func<T, U> _selector;

        public SelectEnumerable(IEnumerable<T> c, Func<T, U> s)
        {
            _collection = c;
            _selector = s;
        }

        public IEnumerator<U> GetEnumerator()
        {
            return new SelectEnumerator<T, U>(_collection, _selector);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    class SelectEnumerator<T, U> : Enumerator<U>
    {
        readonly IEnumerable<T> _c;
        readonly Func<T, U> _selector;
        IEnumerator<T> _it;

        /// <summary>
        /// Calling Reset here is what sets _it, so MoveNext works on a newly built enumerator.
        /// </summary>
        public SelectEnumerator(IEnumerable<T> c, Func<T, U> s) { _c = c; _selector = s; Reset(); }

        public override bool MoveNext()
        {
            return _it.MoveNext();
        }

        public override void Reset()
        {
            _it = _c.GetEnumerator();
        }

        /// <summary>
        /// The selector runs on every read of Current without caching, so reading Current twice
        /// calls it twice.
        /// </summary>
        protected override U GetCurrent()
        {
            return _selector(_it.Current);
        }
    }

    /// <summary>
    /// Unlike SelectEnumerable, this one is public and derives from Enumerable&lt;U&gt;, overriding
    /// GetEnumerator.
    /// </summary>
    public class SelectManyEnumerable<T, U> : Enumerable<U>
    {
        readonly IEnumerable<T> _collection;
        readonly Func<T, IEnumerable<U>> _selector;

        public SelectManyEnumerable(IEnumerable<T> c, Func<T, IEnumerable<U>> s) { _collection = c; _selector = s; }

        public override IEnumerator<U> GetEnumerator()
        {
            return new SelectManyEnumerator<T, U>(_collection, _selector);
        }
    }

    class SelectManyEnumerator<T, U> : Enumerator<U>
    {
        readonly IEnumerable<T> _collection;
        readonly Func<T, IEnumerable<U>> _selector;
        IEnumerator<T> _it0;
        IEnumerator<U> _it1;

        public SelectManyEnumerator(IEnumerable<T> c, Func<T, IEnumerable<U>> s) { _collection = c; _selector = s;  Reset(); }

        /// <summary>
        /// Clearing _it1 makes the next MoveNext start by pulling from the outer iterator.
        /// </summary>
        public override void Reset() { _it0 = _collection.GetEnumerator(); _it1 = null; }

        /// <summary>
        /// Loops until an inner item is found or the outer source runs out. Trace for the source
        /// [[1,2], null, [], [3]]: it yields 1 and 2, skips null, finds the empty inner sequence
        /// exhausted and clears it, yields 3, then returns false.
        /// </summary>
        public override bool MoveNext()
        {
            while (true)
            {
                if (_it1 == null)
                {
                    if (_it0.MoveNext())
                    {
                        var t = _it0.Current;
                        var c = _selector(t);

                        // A null selector result is treated as an empty sequence rather than an
                        // error.
                        if (c == null)
                            continue;

                        // Array results are enumerated through ArrayEnumerator over the Array<U>
                        // cast; everything else uses its own GetEnumerator.
                        if (Utility.IsArray(c))
                            _it1 = new ArrayEnumerator<U>(c as Array<U>);
                        else
                            _it1 = c.GetEnumerator();
                    }
                    else
                    {
                        return false;
                    }
                }

                if (_it1.MoveNext())
                    return true;

                // The inner iterator is exhausted, so it is dropped and the loop fetches the next
                // outer element.
                _it1 = null;
            }
        }

        /// <summary>
        /// Valid only after MoveNext has returned true, because _it1 is null otherwise.
        /// </summary>
        protected override U GetCurrent() { return _it1.Current; }
    }
}
