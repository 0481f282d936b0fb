using System;
using System.Diagnostics;
using CS2JS.JavaScript;

namespace DORSANIA.DataBindings
{
    public class BindingObserver
    {
        bool _updatingsource = false;
        bool _updatingtarget = false;

        int _sequence;

        public BindingBase Source { get; private set; }

        public BindingBase Target { get; private set; }

        public override string ToString()
        {
            return this.GetType().Name + "(" + _sequence + ")";
        }

        void Trace(string m)
        {
#if DEBUG_BINDING
			HTMLExtensions.Trace(this, m);
#endif
        }

        public BindingObserver(BindingBase target, BindingBase source)
        {
            Source = source;
            Target = target;
            _sequence = Utility.AllocateObjectCode();

            Trace("observer for [" + target + "] <= [" + source + "] ...");

            Source.ValueChanged += (s, e) => UpdateTarget(s, e);
            Target.ValueChanged += (s, e) => UpdateSource(s, e);

            UpdateTarget(this, null);
        }

        private void UpdateTarget(object sender, EventArgs e)
        {
            if (false == _updatingsource)
            {
                try
                {
                    _updatingtarget = true;

                    Trace("source reading ...");
                    var value = Source.Read();

                    Trace("source -> target [" + Target + "]: " + value);
                    Target.Write(value);
                }
                finally
                {
                    _updatingtarget = false;
                    Trace("source end.");
                }
            }
        }

        private void UpdateSource(object sender, EventArgs e)
        {
            if (false == _updatingtarget)
            {
                try
                {
                    _updatingsource = true;

                    Trace("target reading ...");
                    var value = Target.Read();

                    Trace("target -> source: " + value);
                    Source.Write(value);
                }
                finally
                {
                    _updatingsource = false;
                    Trace("target end.");
                }
            }
        }
    }
}
