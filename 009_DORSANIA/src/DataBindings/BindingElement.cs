using System.Diagnostics;
using System.ComponentModel;
using System;
using CS2JS.JavaScript;

namespace DORSANIA.DataBindings
{
    class BindingElement
    {
        readonly IBindingElementParent _parent;
        readonly int _index;
        readonly string _prop;

        object _source;
        object _value;

        public object Source
        {
            get
            {
                return _source;
            }
        }

        public object Value
        {
            get
            {
                return _value;
            }
        }

        public BindingElement(IBindingElementParent parent, int index, string prop)
        {
            _parent = parent;
            _index = index;
            _prop = prop;
        }

        public override string ToString()
        {
            return this.GetType().Name + "(" + _prop + ", " + _source + ")";
        }

        [Conditional("DEBUG")]
        void Trace(string m)
        {
#if DEBUG_BINDING
			global::CS2JS.JavaScript.HTML.HTMLExtensions.Trace(this, m);
#endif
        }

        public void Read(object source)
        {
            bool changedsource = false;

            if (source != _source)
            {
                Clear();
                changedsource = true;
            }

            _source = source;

            if (_source == null)
            {
                _value = null;
            }
            else
            {
                _value = _source.ReadObjectProperty(_prop);
                Trace("R " + source + " === " + _value);

                if (changedsource && source is INotifyPropertyChanged)
                {
                    INotifyPropertyChanged i = (INotifyPropertyChanged)source;
                    i.PropertyChanged += OnSourceChanged;
                    Trace("bound to source.");
                }
            }
        }

        public void Write(object value)
        {
            Trace("W " + _source + " === " + value);

            if (_source != null)
            {
                _source.WriteObjectProperty(_prop, value);
            }
            else
            {
                throw new Exception("E2090-11: attempt to assign a value to undefined binding.");
            }
        }

        public void Clear()
        {
            _value = null;
            _source = null;
        }

        void OnSourceChanged(object sender, PropertyChangedEventArgs e)
        {
            Trace("at [OnSourceChanged] property " + e.PropertyName + " ...");

            if (e.PropertyName == _prop)
            {
                _parent.NotifyValueChanged(_index);
            }
        }
    }
}
