/*
 * Wraps JavaScript arrays, key/value objects and an element's attribute map as IEnumerable<T>, and
 * adds the lazy Select, SelectMany, Where and OfType operators plus First, Last and
 * ToSeparatorList. Each enumerable keeps only its source, and each GetEnumerator call makes a new
 * enumerator, so one enumerable can be walked several times independently. An enumerator's
 * position starts before the first item. MoveNext advances that position, and Current is computed
 * through GetCurrent on every read. EnumerationFactory offers the same constructors as instance
 * methods; two of them take the array as object and cast it.
 */
using System;
using System.Collections.Generic;
using CS2JS.Attributes;

namespace CS2JS.DotNet
{
    internal class ArrayEnumerable<T> : Enumerable<T>
    {
        private readonly JavaScript.Array<T> _array;

        public ArrayEnumerable(JavaScript.Array<T> array)
        {
            if (array == null) throw new Exception("E3901-03: array argument must not be null.");
            _array = array;
        }

        public override IEnumerator<T> GetEnumerator()
        {
            return new ArrayEnumerator<T>(_array);
        }

    }

    /// <summary>
    /// Walks an Array&lt;T&gt; by index. Reset puts the index back to -1, so a walk can be repeated
    /// over the same array.
    /// </summary>
    internal class ArrayEnumerator<T> : Enumerator<T>
    {
        private readonly JavaScript.Array<T> _array;
        private int _index;

        public ArrayEnumerator(JavaScript.Array<T> array)
        {
            if (array == null) throw new Exception("E2104-11: argument to array enumerator is null.");
            _array = array;
            _index = -1;
        }

        public override bool MoveNext()
        {
            // Pre-increment from -1 means the first call checks index 0. For length 2 the calls
            // return true, true, false. Later calls keep raising the index and keep returning
            // false.
            return ++_index < _array.length;
        }

        public override void Reset()
        {
            _index = -1;
        }

        protected override T GetCurrent()
        {
            // Valid only after MoveNext has returned true. Before the first call, or past the end,
            // the index is out of range and the Array indexer throws.
            return _array[_index];
        }

    }

    /// <summary>
    /// Views a dictionary as a sequence of pairs. There is no null check, so a null dictionary
    /// reaches the enumerator as its source.
    /// </summary>
    internal class DictionaryEnumerable<T, U> : IEnumerable<KeyValuePair<T, U>>
    {
        private readonly IEnumerable<KeyValuePair<T, U>> _source;

        public DictionaryEnumerable(IDictionary<T, U> c)
        {
            _source = c;
        }

        public IEnumerator<KeyValuePair<T, U>> GetEnumerator()
        {
            return new DictionaryEnumerator<T, U>(_source);
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new DictionaryEnumerator<T, U>(_source);
        }
    }

    /// <summary>
    /// Fetches the key list through Utility.keys on every Reset and walks it with an
    /// ArrayEnumerator. Each pair is built fresh when Current is read.
    /// </summary>
    internal class DictionaryEnumerator<T, U> : Enumerator<KeyValuePair<T, U>>
    {
        private readonly IEnumerable<KeyValuePair<T, U>> _source;
        private JavaScript.Array<T> _keys;
        private ArrayEnumerator<T> _it;

        public DictionaryEnumerator(IEnumerable<KeyValuePair<T, U>> c)
        {
            _source = c;
            // Reset runs here so that _keys and _it exist before the first MoveNext.
            Reset();
        }

        public override bool MoveNext()
        {
            return _it.MoveNext();
        }

        public override void Reset()
        {
            _keys = JavaScript.Utility.keys<T>(_source);
            _it = new ArrayEnumerator<T>(_keys);
        }

        protected override KeyValuePair<T, U> GetCurrent()
        {
            var k = _it.Current;
            // The value is looked up by key on every read of Current, so reading Current twice
            // reads the source twice.
            var v = (U)JavaScript.Utility.ReadObjectProperty(_source, k);
            var o = new KeyValuePair<T, U>(k, v);
            return o;
        }

    }

    internal class ElementAttributeEnumerable : Enumerable<JavaScript.HTML.Node>
    {
        private readonly JavaScript.HTML.Element _e;
        public ElementAttributeEnumerable(JavaScript.HTML.Element e)
        {
            _e = e;
        }

        public override IEnumerator<JavaScript.HTML.Node> GetEnumerator()
        {
            return new ElementAttributeEnumerator(_e);
        }
    }

    /// <summary>
    /// Enumerates an element's attributes by position in its NamedNodeMap.
    /// </summary>
    internal class ElementAttributeEnumerator : Enumerator<JavaScript.HTML.Node>
    {
        private JavaScript.HTML.NamedNodeMap _map;
        private readonly int _count;
        private int _index;
        public ElementAttributeEnumerator(JavaScript.HTML.Element e)
        {
            _map = e.attributes;
            // The count is read once here, and Reset reuses it.
            _count = _map.length;
            Reset();
        }

        public override bool MoveNext()
        {
            return ++_index < _count;
        }

        public override void Reset()
        {
            _index = -1;
        }

        protected override JavaScript.HTML.Node GetCurrent()
        {
            return _map.item(_index);
        }
    }

    public static class EnumerableExtensions
    {

        public static IEnumerable<U> Select<T, U>(this IEnumerable<T> l, Func<T, U> s)
        {
            return new SelectEnumerable<T, U>(l, s);
        }

        public static IEnumerable<U> SelectMany<T, U>(this IEnumerable<T> l, Func<T, IEnumerable<U>> s)
        {
            return new SelectManyEnumerable<T, U>(l, s);
        }

        public static IEnumerable<T> Where<T>(this IEnumerable<T> l, Func<T, bool> c)
        {
            return new FilterEnumerable<T>(l, c);
        }

        public static IEnumerable<T> OfType<T>(this IEnumerable<object> l)
        {
            // The is-T test drops items of other types and also drops nulls, so the cast that
            // follows cannot fail. For example, [1, "a", null, 2] with T = int yields 1, 2.
            var f = new FilterEnumerable<object>(l, (object e) => e is T);
            var s = new SelectEnumerable<object, T>(f, (object e) => (T)e);
            return s;
        }

        public static T First<T>(this IEnumerable<T> c)
        {
            var e = c.GetEnumerator();
            // Only one MoveNext is made, so the rest of the sequence is never touched.
            if (!e.MoveNext()) throw new Exception("E2085-20: collection is empty.");
            return e.Current;
        }

        public static T Last<T>(this IEnumerable<T> c)
        {
            T r;
            var e = c.GetEnumerator();
            if (!e.MoveNext()) throw new Exception("E2085-20: collection is empty.");
            // Walks the whole sequence, keeping each Current, so the value left in r after the
            // loop is the final item.
            do
            {
                r = e.Current;
            } while (e.MoveNext());
            return r;
        }

        public static string ToSeparatorList(this IEnumerable<object> list, string separator = null)
        {
            // A null separator becomes ", ". A null list gives an empty string.
            separator = separator ?? ", ";
            string result;
            string n;
            result = n = "";
            if (list != null)
            {
                foreach (var i in list)
                {
                    // The separator is written before every item except the first, and a null item
                    // adds nothing. So [1, null, "a"] gives "1, , a".
                    result += n + (i?.ToString());
                    n = separator;
                }
            }
            return result;
        }

    }

    public class EnumerationFactory
    {
        public IEnumerator<T> CreateArrayEnumerator<T>(object argument)
        {
            // An argument of another type throws InvalidCastException. A null passes the cast, and
            // the constructor then rejects it with E2104-11.
            return new ArrayEnumerator<T>((JavaScript.Array<T>)argument);
        }

        public IEnumerable<T> CreateArrayEnumerable<T>(object argument)
        {
            return new ArrayEnumerable<T>((JavaScript.Array<T>)argument);
        }

        public IEnumerable<T> CreateFilterEnumerable<T>(IEnumerable<T> l, Func<T, bool> c)
        {
            return new FilterEnumerable<T>(l, c);
        }

        public IEnumerable<U> CreateSelectEnumerable<T, U>(IEnumerable<T> l, Func<T, U> s)
        {
            return new SelectEnumerable<T, U>(l, s);
        }

        public IEnumerable<U> CreateSelectManyEnumerable<T, U>(IEnumerable<T> l, Func<T, IEnumerable<U>> s)
        {
            return new SelectManyEnumerable<T, U>(l, s);
        }

        public IEnumerable<KeyValuePair<T, U>> CreateDictionaryEnumerable<T, U>(IDictionary<T, U> dict)
        {
            return new DictionaryEnumerable<T, U>(dict);
        }

        public IEnumerable<JavaScript.HTML.Node> CreateElementAttributeEnumerator(JavaScript.HTML.Element e)
        {
            return new ElementAttributeEnumerable(e);
        }
    }
}
