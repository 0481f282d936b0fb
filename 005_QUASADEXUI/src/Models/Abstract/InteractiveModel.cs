/*
 * Base for models that send commands and drive an attached control through a template name.
 * SendRequest clears Error and invokes the command through a JsonCall. When the call returns,
 * RequestComplete passes error items to ReceiveError and all other items to OnResultReceived, then
 * calls OnResultComplete once, so subclasses decide outcomes after the whole response. Changing
 * Template schedules a control invalidation on a zero-delay timer, which also raises
 * RenderingRequested. Effectuate and Cancel hand off to overridable hooks.
 */
using System;
using System.Runtime.CompilerServices;
using CS2JS;
using CS2JS.Attributes;
using CS2JS.DotNet;
using CS2JS.JavaScript;
using static CS2JS.JavaScript.RTE;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Commands;
using QUASADEX.Commands;
using QUASADEX.Commands.Errors;
using QUASADEX.UI.IO;
using CS2JS.JavaScript.HTML;



namespace QUASADEX.UI.Models.Abstract
    {
    public partial class InteractiveModel : ObservableObject
        {
        #region - - - - - - Properties - - - - - -

        /// <summary>
        /// Set by AttachControl; it is invalidated only while its parent is in the visual tree.
        /// </summary>
        protected DORSANIA.Control AttachedControl { get; private set; }

        [NotifyProperty]
        public partial bool CanEffectuate { get; protected set; }

        [NotifyProperty]
        public partial object Error { get; set; }

        [NotifyProperty]
        public partial object Header { get; set; }

        [NotifyProperty]
        public partial string Template { get; set; }
        #endregion
        #region - - - - - - Data members - - - - - -

        protected bool Verbose = false;
        #endregion
        #region - - - - - - Constructors - - - - - -

        public InteractiveModel()
            {
            }
        #endregion
        #region - - - - - - Methods - - - - - -
        public virtual void Initialize() {}

        /// <summary>
        /// Conditional("DEBUG") removes calls to this method, including the evaluation of their
        /// arguments, from builds without DEBUG. The same applies to the other Trace overload and
        /// to Warning.
        /// </summary>
        [System.Diagnostics.Conditional("DEBUG")]
        protected void Trace(bool condition, string message)
            {
            if (condition)
                {
                console.log("[" + this + "] " + message);
                }
            }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void Trace(string message)
            {
            if (Verbose)
                {
                console.log("[" + this + "] " + message);
                }
            }

        [System.Diagnostics.Conditional("DEBUG")]
        protected void Warning(string message) => console.warn(message);

        protected void SendRequest(object command)
            {
            Trace("M3497-02: send [" + command + "] ...");
            // Cleared before each request, so afterwards Error reflects only this response.
            Error = null;
            new JsonCall(GetConnector()).Invoke(command, RequestComplete);
            }

        protected virtual IConnector GetConnector()
            {
            return DefaultConnectorFactory.GetConnector();
            }

        protected virtual void ReceiveError(ErrorInfo error)
            {
            Warning("[" + this + "] W2694-18: received error: " + error.Message);
            Error = error;
            OnErrorReceived();
            }

        protected virtual void OnResultBefore(CommandResult result)
            {
            }

        protected virtual void OnResultReceived(object result)
            {
            Warning("W2694-58: [" + this + "] result [" + result + "] was not processed.");
            }

        protected virtual void OnResultComplete()
            {}

        protected virtual void InvalidateControl()
            {
            var c = AttachedControl;
            // The control is invalidated only when one is attached and its parent is in the visual
            // tree; the event is raised in either case.
            if (c != null && c.Parent.IsInVisualTree())
                {
                AttachedControl.Invalidate();
                }
            RenderingRequested?.Invoke(this, null);
            }

        public event EventHandler RenderingRequested;

        public void AttachControl(DORSANIA.Control control)
            {
            // Attaching a control cancels any pending template invalidation. Attaching the same
            // control again does not call OnControlAttached a second time.
            _invalidateaftertemplatepending = false;
            if (AttachedControl != control)
                {
                AttachedControl = control;
                OnControlAttached();
                }
            }

        public bool Effectuate() => OnEffectuate();

        public bool Cancel() => OnCancel();

        protected virtual void OnControlAttached()
            {
            }

        protected virtual void OnErrorReceived()
            {
            }

        protected override void OnPropertyChanged(string name)
            {
            base.OnPropertyChanged(name);

            if (name == nameof(Template))
                {
                _invalidateaftertemplatepending = true;
                // Each change queues a timeout, but the pending flag lets only the first one
                // invalidate, so two changes in one turn give a single invalidation after both.
                window.setTimeout(() => InvalidateAfterTemplateChanged(), 0);
                }
            }

        protected virtual bool OnEffectuate() => !CanEffectuate;

        protected virtual bool OnCancel() => false;

        void InvalidateAfterTemplateChanged()
            {
            if (_invalidateaftertemplatepending)
                {
                _invalidateaftertemplatepending = false;
                InvalidateControl();
                }
            }

        bool _invalidateaftertemplatepending;

        void RequestComplete(JsonCall call)
            {
            // Items are handled in order, and an error item does not stop the items after it.
            var result = call.ValidateResult();

            OnResultBefore(result);

            foreach (var item in result.Items)
                {
                if (item is ErrorInfo error)
                    {
                    ReceiveError(error);
                    continue;
                    }

                OnResultReceived(item);
                }

            OnResultComplete();
            }
        #endregion
        } 
    }
