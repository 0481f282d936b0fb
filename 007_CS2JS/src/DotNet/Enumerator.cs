/*
 * Base classes for this code's enumerators and enumerables. Enumerator<T> sends both Current
 * properties to GetCurrent, so a subclass computes the item on each read, and its Dispose does
 * nothing. Enumerable<T> sends the non-generic GetEnumerator to the generic one.
 */
using System.Collections;
using System.Collections.Generic;
using CS2JS.Attributes;
using CS2JS.JavaScript;

namespace CS2JS.DotNet
{
    public abstract class Enumerator<T> : IEnumerator<T>
    {
        public T Current { get => GetCurrent(); }
        object IEnumerator.Current { get => GetCurrent(); }
        public void Dispose() {}
        protected abstract T GetCurrent();
        public abstract bool MoveNext();
        public abstract void Reset();
    }

    public abstract class Enumerable<T> : IEnumerable<T>
    {
        public abstract IEnumerator<T> GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
