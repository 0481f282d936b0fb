/*
 * Follows a property path from its Source object. The path is split once into a chain of
 * BindingElement links, each reading one property from the value of the link before it. When
 * Source changes, or a link reports that its property changed, the whole chain is read again from
 * the root; a link notification also raises ValueChanged. Read returns the last link's value, or
 * Source itself for an empty path, after an optional IValueConverter. Write converts back and
 * assigns through the last link.
 */
using CS2JS.JavaScript;
using CS2JS.DotNet;
using System.Collections.Generic;
using System.Diagnostics;

namespace DORSANIA.DataBindings
{
    public class ObjectBinding : BindingBase, IBindingElementParent
    {
        readonly string _path;
        readonly List<BindingElement> _elements;

        /// <summary>
        /// Typed as object; it is only used when it implements IValueConverter, otherwise values
        /// pass through unchanged with a warning.
        /// </summary>
        public object Converter { get; set; }

        public ObjectBinding(string path)
        {
            _path = path;
            _elements = ParsePropertyPath(path);
        }

        public override string ToString()
        {
            return this.GetType().Name + "(" + Source + "/" + _path + ")";
        }

        public override object Read()
        {
            object r;

            // With an empty path there are no links and the binding yields Source itself.
            if (_elements.Count > 0)
            {
                r = _elements.Last().Value;
            }
            else
            {
                r = Source;
            }

            // Conversion also applies to the empty-path case, so a converter can transform the
            // whole Source object.
            r = ConvertSource(r);

            return r;
        }

        public override void Write(object value)
        {
            // An empty path has no property to assign, so writing is refused; with links, the last
            // link itself throws if its source is null.
            if(_elements.Count > 0)
            {
                value = ConvertTarget(value);
                _elements.Last().Write(value);
            }
            else
            {
                throw new System.InvalidOperationException("E2090-08: binding [" + this + "] is not writable.");
            }
        }

        /// <summary>
        /// Called by a link whose source raised PropertyChanged for that link's property; index is
        /// the link's position, but the chain is still re-read from Source.
        /// </summary>
        public void NotifyValueChanged(int index)
        {
            // for now, simply re-bind from start to end of path

            BindToSource(index);
            TriggerValueChanged();
        }

        protected override void OnSourceChanged()
        {
            Trace("source changed ...");
            BindToSource(0);
        }

        /// <summary>
        /// Each link gets its position in the chain so that its change notifications can name it;
        /// an empty path gives an empty list.
        /// </summary>
        List<BindingElement> ParsePropertyPath(string path)
        {
            var r = new List<BindingElement>();

            int index = 0;

            if (!path.IsEmptyString())
            {
                foreach (var prop in path.SplitPath())
                {
                    r.Add(new BindingElement(this, index++, prop));
                }
            }

            return r;
        }

        /// <summary>
        /// Each link reads from the previous link's value. For links A then B on source X, A reads
        /// X.A and B reads (X.A).B; if X.A is null, B's value becomes null too. fromindex only
        /// appears in the trace.
        /// </summary>
        void BindToSource(int fromindex)
        {
            object i = Source;

            foreach (var e in _elements)
            {
                e.Read(i);
                i = e.Value;
            }

            Trace("updated [" + fromindex + "] value: " + i);
        }

        object ConvertSource(object value)
        {
            var converter = Converter as IValueConverter;
            if(null != converter)
            {
                Warning("W2596-14: using converter [" + converter + "] ...");
                // The second argument passed to the converter is always null.
                return converter.Convert(value, null);
            }
            else if(null != Converter)
            {
                Warning("W2595-14: converter [" + Converter + "] was not used.");
                return value;
            }
            else
            {
                return value;
            }
        }

        object ConvertTarget(object value)
        {
            var converter = Converter as IValueConverter;
            if (null != converter)
            {
                // Unlike ConvertSource, a working converter is used here without logging a
                // warning.
                return converter.ConvertBack(value, null);
            }
            else if (null != Converter)
            {
                Warning("W2595-15: converter [" + Converter + "] was not used.");
                return value;
            }
            else
            {
                return value;
            }
        }
    }
}
