/*
 * Lazily yields the source items that pass a predicate. The enumerable keeps the source and the
 * predicate. Each enumerator opens its own source enumerator in Reset, which the constructor
 * calls. MoveNext moves to the next match, so Current is simply the source's Current.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CS2JS.Attributes;

namespace CS2JS.DotNet
{
    internal class FilterEnumerable<T> : IEnumerable<T>
    {
        private readonly IEnumerable<T> _source;
        private readonly Func<T, bool> _filter;

        public FilterEnumerable(IEnumerable<T> source, Func<T, bool> filter)
        {
            if (source == null) throw new ArgumentNullException();
            _source = source;
            _filter = filter;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new FilterEnumerator<T>(_source, _filter);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new FilterEnumerator<T>(_source, _filter);
        }
    }

    internal class FilterEnumerator<T> : Enumerator<T>
    {
        private readonly IEnumerable<T> _source;
        private readonly Func<T, bool> _filter;
        private IEnumerator<T> _it;
        public FilterEnumerator(IEnumerable<T> source, Func<T, bool> filter)
        {
            if (source == null) throw new ArgumentNullException();
            _source = source;
            _filter = filter;
            Reset();
        }

        public override bool MoveNext()
        {
            // One call skips every rejected item. For source 1, 2, 3, 4 with an is-even predicate,
            // the calls stop on 2, then on 4, then return false.
            while (_it.MoveNext())
            {
                if (_filter.Invoke(_it.Current))
                {
                    return true;
                }
            }
            return false;
        }

        public override void Reset()
        {
            // Reset opens a new source enumerator, so the next walk starts again from the source's
            // first item.
            _it = _source.GetEnumerator();
        }

        protected override T GetCurrent()
        {
            return _it.Current;
        }
    }
}
