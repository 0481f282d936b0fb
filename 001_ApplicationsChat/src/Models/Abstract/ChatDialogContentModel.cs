/*
 * Base state machine for chat dialog content that maps each state to a display template. Loading,
 * Writing and any unlisted state show "working"; Editing shows "editing", Confirmation
 * "confirmation", Completed "completed" and Failed "failed". Attaching a control while still
 * initial moves the model into Loading, which calls the subclass's OnEnterLoading, and any error
 * received moves it to Failed. Subclasses must supply OnEnterLoading and OnEnterWriting and may
 * override OnEnterEditing. Writing is an intermediate state built from the state it interrupts.
 */
using CS2JS.JavaScript;
using QUASADEX.Commands.Database.Parameters;
using QUASADEX.Commands.Database.Results;
using QUASADEX.Commands.Errors;
using QUASADEX.UI.Models;
using QUASADEX.UI.Models.Abstract;
using CS2JS.Attributes;
using CS2JS.DotNet;
using CS2JS.JavaScript.Browser;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Commands;
using DORSANIA.Controls;
using DORSANIA.Model;
using Common;
using Applications.Chat.Controls;
using Applications.Chat.Commands;
using Applications.Chat.Controls.Abstract;
using Applications.Chat.Data;

namespace Applications.Chat.Models.Abstract
{
    internal abstract partial class ChatDialogContentModel : InteractiveStatefulModel
    {
        protected class Loading : InteractiveStatefulModel.StateBase
        {
        }

        protected class Editing : InteractiveStatefulModel.StateBase
        {
        }

        /// <summary>
        /// Confirmation
        /// </summary>
        protected class Confirmation : InteractiveStatefulModel.StateBase
        {
        }

        /// <summary>
        /// Busy
        /// </summary>
        protected class Writing : InteractiveStatefulModel.IntermediateStateBase
        {
            public Writing(InteractiveStatefulModel.StateBase previous)
                : base(previous)
            {
            }
        }

        protected class Completed : InteractiveStatefulModel.StateBase
        {
        }

        protected class Failed : InteractiveStatefulModel.StateBase
        {
        }

        [NotifyProperty]
        public partial object Details
        {
            get;
            protected set;
        }

        /// <summary>
        /// Counts both Completed and the framework's Final state as done.
        /// </summary>
        public bool IsCompleted
        {
            get
            {
                return State is Completed || State is InteractiveStatefulModel.Final;
            }
        }

        public bool IsFailed
        {
            get
            {
                return State is Failed;
            }
        }

        [NotifyProperty]
        public partial object LeadingSection
        {
            get;
            set;
        }

        [NotifyProperty]
        public partial object Result
        {
            get;
            protected set;
        }

        [NotifyProperty]
        public partial object TrailingSection
        {
            get;
            set;
        }

        [NotifyProperty]
        public partial string WorkspaceURI
        {
            get;
            set;
        }

        public ChatDialogContentModel()
        {
            // Starts on the busy template before any state is entered, so nothing editable shows
            // until loading has run.
            Template = "working";
        }

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);
            if (snew is Loading)
            {
                // The subclass hook runs before the template switch, so its work starts while the
                // previous template is still shown.
                OnEnterLoading();
                Template = "working";
            }
            else if (snew is Editing)
            {
                OnEnterEditing();
                Template = "editing";
            }
            else if (State is Writing)
            {
                OnEnterWriting();
                Template = "working";
            }
            else if (snew is Confirmation)
            {
                Template = "confirmation";
            }
            else if (snew is Completed)
            {
                Template = "completed";
            }
            else if (snew is Failed)
            {
                Template = "failed";
            }
            else
            {
                // Any other state, including the framework's own, falls back to the busy template.
                Template = "working";
            }
        }

        protected abstract void OnEnterLoading();

        protected virtual void OnEnterEditing()
        {
        }

        protected abstract void OnEnterWriting();

        protected override void OnControlAttached()
        {
            base.OnControlAttached();
            // Only the first attach, while still Initial, starts loading; a later attach leaves
            // the current state alone.
            if (State is Initial)
            {
                SetState(new Loading());
            }
        }

        protected override void OnErrorReceived()
        {
            base.OnErrorReceived();
            // Every error, whatever state it arrives in, ends in Failed and thus on the "failed"
            // template.
            SetState(new Failed());
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            switch (name)
            {
                // A change in CanEffectuate is reported as a state change, so listeners to state
                // changes re-read it.
                case nameof(CanEffectuate):
                    TriggerStateChanged();
                    break;
            }
        }
    }
}
