/*
 * Lazily maps each item of a source sequence through a selector. Each enumerator opens its own
 * source enumerator in Reset, which the constructor calls, and it advances exactly when the source
 * advances. Nothing is computed until Current is read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using CS2JS.Attributes;

namespace CS2JS.DotNet
{
    internal class SelectEnumerable<T, U> : IEnumerable<U>
    {
        private readonly IEnumerable<T> _source;
        private readonly Func<T, U> _selector;

        public SelectEnumerable(IEnumerable<T> source, Func<T, U> selector)
        {
            if (source == null) throw new ArgumentNullException();
            _source = source;
            _selector = selector;
        }

        public IEnumerator<U> GetEnumerator()
        {
            return new SelectEnumerator<T, U>(_source, _selector);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new SelectEnumerator<T, U>(_source, _selector);
        }
    }

    internal class SelectEnumerator<T, U> : Enumerator<U>
    {
        private readonly IEnumerable<T> _source;
        private readonly Func<T, U> _selector;
        private IEnumerator<T> _it;

        public SelectEnumerator(IEnumerable<T> source, Func<T, U> selector)
        {
            if (source == null) throw new ArgumentNullException();
            _source = source;
            _selector = selector;
            Reset();
        }

        public override bool MoveNext()
        {
            // One source step is one output step, so the output has as many items as the source.
            return _it.MoveNext();
        }

        public override void Reset()
        {
            _it = _source.GetEnumerator();
        }
        protected override U GetCurrent()
        {
            // The selector runs on every read of Current, not once per item, so reading Current
            // twice calls it twice.
            return _selector(_it.Current);
        }
    }
}
