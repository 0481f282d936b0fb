/*
 * Abstract binding whose subclasses supply Read and Write against some data, while assigning a
 * different Source raises ValueChanged through the OnSourceChanged hook so listeners can re-read.
 * Trace logs only when Verbose is set, while Warning always logs.
 */
using System;
using System.Linq;

namespace DORSANIA {
    /// <summary>
    /// Data binding is similar to the Command pattern 
    /// 
    /// We want to separate componentes from data 
    /// </summary>
    public abstract class BindingBase {

        public abstract object Read();

        public abstract void Write(object value);

        protected void Trace(string m) {
            if(Verbose)
            CS2JS.JavaScript.RTE.console.log( "[" + this +"] " + m);
        }
        protected void Warning(string m) {
            CS2JS.JavaScript.RTE.console.warn( "[" + this + "] " + m);
        }

        object _source = null;


        public object Source {
            get {
                return _source;
            }
            set {
                // Compared as object references, so reassigning the same instance raises no event.
                if (_source != value) {
                    _source = value; OnSourceChanged();
                }
            }
        }
        protected bool Verbose = false;



        public event EventHandler ValueChanged;

        /// <summary>
        /// Overrides that skip the base call stop ValueChanged firing on source changes.
        /// </summary>
        protected virtual void OnSourceChanged() {
            TriggerValueChanged();
        }

        protected virtual void TriggerValueChanged() {
            if (ValueChanged != null) ValueChanged(this, new EventArgs());
        }
    }
}
