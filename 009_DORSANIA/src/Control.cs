/*
 * Base for controls that render into a parent DOM element. Assigning Parent clears the previous
 * parent, checks that the new one is in the visual tree and renders at once; Invalidate re-renders
 * later under the same conditions. Rendering clears the parent and then runs RenderBegin, Render
 * and RenderComplete, with a flag that stops a render from starting again while one is in
 * progress.
 */
using CS2JS.DotNet;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.DataBindings;
using DORSANIA.Interfaces;

namespace DORSANIA
{
    public abstract class Control : ObservableObject, ICommandTarget
    {
        #region Fields
        private Element _parent;              // dom parent element
        private bool _validating;           // true while validation in progress
        private object _dc;              // data-context object
        #endregion

        public Control()
        {
        }

        /// <summary>
        /// Renders the content of the control.
        /// </summary>
        public virtual void Invalidate()
        {
            // Does nothing while detached, while the parent is outside the visual tree, or during
            // a render, so an Invalidate raised from inside Render is ignored.
            if (_parent != null && _parent.IsInVisualTree())
            {
                if (!_validating)
                {
                    Validate();
                }
            }
        }

        [System.Diagnostics.Conditional("DEBUG")]
        public void Trace(string m) => Trace(Verbose, m);

        [System.Diagnostics.Conditional("DEBUG")]
        public void Trace(bool condition, string m)
        {
            if (condition)
            {
                RTE.console.log("[" + this + "] " + m);
            }
        }
        public void Warning(string m)
        {
            RTE.console.warn("[" + this + "] " + m);
        }

        #region ICommandTarget
        /// <summary>
        /// Routed commands reach the control through this explicit implementation; the default
        /// ExecuteCommand returns false, so routing continues to ancestors.
        /// </summary>
        bool ICommandTarget.ExecuteRoutedCommand(object command, object parameter)
        {
            return ExecuteCommand(command, parameter);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Registers this control on Parent so that ControlManager lookups, and with them command
        /// routing, find it from that element.
        /// </summary>
        protected virtual void AssociateWithParent()
        {
            ControlManager.AssociateWithParent(Parent, this);
        }
        protected virtual void Clear()
        {
            NodeExtensions.clearNode(Parent);
        }
        protected virtual bool ExecuteCommand(object command, object parameter)
        {
            return false;
        }
        protected virtual void RenderBegin() { }
        protected abstract void Render();
        protected virtual void RenderComplete() { }

        /// <summary>
        /// The finally block resets the flag even when a render step throws, so later renders are
        /// not blocked.
        /// </summary>
        private void Validate()
        {
            if (!_validating)
            {
                try
                {
                    _validating = true;
                    Clear();

                    RenderBegin();
                    Render();
                    RenderComplete();
                }
                finally
                {
                    _validating = false;
                }
            }
        }
        #endregion

        public bool Verbose = false;

        #region Properties
        public object DataContext { get { return _dc; } set { SetDataContext(value); } }
        public Element Parent { get { return _parent; } set { SetParent(value); } }
        #endregion

        #region Property Setters
        /// <summary>
        /// Assigning the same value does nothing. Assigning null clears the old parent and renders
        /// nothing, and assigning an element outside the visual tree warns and throws.
        /// </summary>
        private void SetParent(Element value)
        {
            if (value != _parent)
            {
                if (_parent != null)
                {
                    Clear();
                }

                if ((_parent = value) != null)
                {
                    if (!_parent.IsInVisualTree())
                    {
                        Warning("W2687-01: control parent not in visual tree: " + _parent.GetDOMPath());
                        throw new System.Exception("E2687-01: control parent [" + this + "] not in visual-tree.");
                    }

                    Validate();
                }

                TriggerPropertyChanged("Parent");
            }
        }
        private void SetDataContext(object value)
        {
            if (_dc != value)
            {
                _dc = value;
                TriggerPropertyChanged("DataContext");
            }
        }
        #endregion
    }
}
