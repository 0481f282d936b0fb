/*
 * Lazily flattens a source sequence: each source item is mapped through the selector to an inner
 * sequence, and the inner items are yielded in order. The enumerator keeps two positions, _sit
 * over the source and _it over the current inner sequence. Reset opens the first inner sequence
 * ahead of time, and MoveNext moves on to later ones as each inner sequence runs out.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CS2JS.JavaScript;

namespace CS2JS.DotNet
{
    internal class SelectManyEnumerable<T, U> : IEnumerable<U>
    {
        private readonly IEnumerable<T> _source;
        private readonly Func<T, IEnumerable<U>> _selector;

        public SelectManyEnumerable(IEnumerable<T> source, Func<T, IEnumerable<U>> selector)
        {
            if (source == null) throw new ArgumentNullException();
            _source = source;
            _selector = selector;
        }

        public IEnumerator<U> GetEnumerator()
        {
            return new SelectManyEnumerator<T, U>(_source, _selector);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new SelectManyEnumerator<T, U>(_source, _selector);
        }
    }

    internal class SelectManyEnumerator<T, U> : Enumerator<U>
    {
        private readonly IEnumerable<T> _source;
        private readonly Func<T, IEnumerable<U>> _selector;
        private IEnumerator<T> _sit;
        private IEnumerator<U> _it;

        public SelectManyEnumerator(IEnumerable<T> source, Func<T, IEnumerable<U>> selector)
        {
            if (source == null) throw new ArgumentNullException();
            _source = source;
            _selector = selector;
            Reset();
        }

        public override bool MoveNext()
        {
            // Loops past empty inner sequences. For source A, B, C mapped to [1], [], [2, 3], the
            // calls give 1, then skip B's empty list and give 2, then 3, then find both positions
            // exhausted and return false.
            while (!_it.MoveNext())
            {
                if (!_sit.MoveNext())
                {
                    return false;
                }
                else
                {
                    _it = _selector(_sit.Current).GetEnumerator();
                }
            }
            return true;
        }

        public override void Reset()
        {
            _sit = _source.GetEnumerator();
            // The selector is called here for the first source item, before any MoveNext.
            if (_sit.MoveNext())
            {
                _it = _selector(_sit.Current).GetEnumerator();
            }
            else
            {
                // An empty source gets an empty inner sequence, so the first MoveNext returns
                // false without calling the selector.
                _it = new ArrayEnumerator<U>(new Array<U>());
            }
        }
        protected override U GetCurrent()
        {
            return _it.Current;
        }
    }
}
