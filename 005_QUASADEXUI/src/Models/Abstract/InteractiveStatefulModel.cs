/*
 * Adds a state machine to InteractiveModel: State holds an instance of a nested StateBase class
 * and starts as Initial unless the constructor is given another state. SetState calls ExitState on
 * the old state, swaps in the new one, calls EnterState and then raises StateChanged, so
 * subclasses react to transitions by overriding the two hooks. Initialize runs OnInitialize only
 * while the state is Initial. Attaching a control triggers Initialize and then pushes the title.
 */
using System;
using System.Runtime.CompilerServices;
using CS2JS;
using CS2JS.Attributes;
using CS2JS.DotNet;
using CS2JS.JavaScript;
using CS2JS.JavaScript.CSS;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Commands;
using QUASADEX.Interfaces;
using QUASADEX.Commands.Errors;
using DORSANIA.Model;
using QUASADEX.UI.IO;
using System.Diagnostics.CodeAnalysis;



namespace QUASADEX.UI.Models.Abstract
    {
    public partial class InteractiveStatefulModel: InteractiveModel
        {
        #region - - - - - - Properties - - - - - -

        public bool IsTopLevel { get; set; }

        public bool IsFinal => State is Final;

        protected StateBase State { get; private set; }

        [NotifyProperty]
        public partial string Title { get; set; }
        #endregion
        #region - - - - - - Data members - - - - - -

        /// <summary>
        /// When true, transitions are traced even when Verbose is off.
        /// </summary>
        public bool ShowState = false;


        public event EventHandler StateChanged;

        #endregion
        #region - - - - - - Constructors - - - - - -


        protected InteractiveStatefulModel()
            {
            State = new Initial();
            }

        protected InteractiveStatefulModel(StateBase sinitial)
            {
            State = sinitial;
            }

        #endregion
        #region - - - - - - Methods - - - - - -

        public string DebugState => State.ToString();

        protected virtual void SetState(StateBase snew)
            {
            // ExitState still sees the old State. EnterState runs after the swap, and StateChanged
            // listeners are told last.
            ExitState(State);
            Trace(Verbose || ShowState, "state ["+State+"] -> ["+snew+"] ...");
            State = snew;
            EnterState(State);
            TriggerStateChanged();
            }

        protected virtual void ExitState(StateBase sold)
            {
            }

        protected virtual void EnterState(StateBase snew)
            {
            }

        /// <summary>
        /// Because this is sealed, subclasses extend OnInitialize instead. It runs only in Initial,
        /// so calls after the first transition do nothing beyond the base.
        /// </summary>
        public sealed override void Initialize()
            {
            base.Initialize();
            if (State is Initial)  
                {
                OnInitialize();
                }
            }

        protected virtual void OnInitialize()
            {
            }

        protected override void OnControlAttached()
            {
            base.OnControlAttached();
            // This runs inside base.OnControlAttached, before the subclass code that follows that
            // call, so OnInitialize sees State as Initial on the first attach.
            Initialize();
            TitleToApplication();
            }

        protected override void OnPropertyChanged(string name)
            {
            base.OnPropertyChanged(name);

            if (name == nameof(Title))
                {
                TitleToApplication();
                }
            }

        protected override void OnResultReceived(object result)
            {
            Warning("W2694-58: [" + this + "] result [" + result + "] was not processed in state [" + State + "].");
            }

        protected void TitleToApplication()
            {
            // Requires a top-level model, an attached control and a non-null title. It is also
            // called whenever Title changes.
            if (IsTopLevel && AttachedControl != null && Title != null)
                {
                Trace("@TitleToApplication '" + Title + "' ...");
                }
            }
        #endregion
        #region - - - - - - Member functions - - - - - -

        protected void TriggerStateChanged()
            {
            if (StateChanged != null)
                {
                StateChanged(this, null);
                }
            }
        #endregion
        #region - - - - - - Ancillary classes - - - - - -

        protected abstract class StateBase
            {
            public StateBase() {}
            /// <summary>
            /// Prints the class name only, for example "Initial".
            /// </summary>
            public override string ToString() => GetType().Name;
            }

        protected abstract class IntermediateStateBase : StateBase
            {
            public StateBase Previous { get; }

            public IntermediateStateBase(StateBase previous)
	            {
	            Previous = previous;
	            }

            /// <summary>
            /// Puts the previous state in parentheses, so a state X created over Initial prints
            /// "X(Initial)".
            /// </summary>
            public override string ToString() => GetType().Name + "(" + Previous + ")";
            }

        protected class Initial : StateBase
            {
            public Initial() {}
            }

        protected class Final : StateBase
            {
            public Final() {}
            }
        #endregion
        }
    }
