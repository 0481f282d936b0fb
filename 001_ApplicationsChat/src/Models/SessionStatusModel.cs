/*
 * Tracks whether the chat session is signed in. Attaching a control in Initial enters Reading,
 * which clears Result, shows "working" and sends a "session-status" request. A SessionStatusResult
 * received while Reading becomes Result. On completion, a result with an ActiveUPN resolves the
 * owner contact and enters Authenticated with a logout action. A result without an ActiveUPN
 * enters Anonymous, and no result at all records an error and enters Failed. These three states
 * derive from ReadyState. Entering a ReadyState reports the state to the log forwarder, and
 * Refresh can start another read from it.
 */
using System;
using System.Collections.Generic;

using QUASADEX.UI.Models.Abstract;
using QUASADEX.Commands.Workspace;

using Applications.Chat.Data;

namespace Applications.Chat.Models
{
    internal partial class SessionStatusModel : InteractiveStatefulModel
    {
        [CS2JS.Attributes.NotifyProperty]
        public partial List<object> Actions { get; private set; }

        [CS2JS.Attributes.NotifyProperty]
        public partial ContactModel Owner { get; private set; }

        [CS2JS.Attributes.NotifyProperty]
        public partial SessionStatusResult Result { get; private set; }

        /// <summary>
        /// True only in Authenticated, not in Anonymous or Failed.
        /// </summary>
        public bool IsAuthenticated { get => State is Authenticated; }
 
        public bool IsReady { get => State is ReadyState; }

        #region constructors

        public SessionStatusModel()
        {
            Template = "working";
        }

        #endregion

        public void Refresh()
        {
            // Refresh is ignored outside ReadyState, so no read starts while one is pending or
            // before the first one.
            if (State is ReadyState)
                SetState(new Reading());
        }

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            // Each branch sets the template for its state. Failed falls through to the last else
            // and gets "failed".
            if (snew is Reading)
            {
                Result = null;
                SendRequest(new ChatStatusCommand() { Action = "session-status" });
                Template = "working";
            }
            else if (snew is Authenticated)
            {
                Template = "authenticated";
                Actions  = GetActions();
            }
            else if (snew is Anonymous)
            {
                Template = "anonymous";
            }
            else
                Template = "failed";

            // The state object's string form is reported once per entry into any ready state.
            if (snew is ReadyState)
                Controls.ApplicationControl.LogForwarder.ReportClientStatus(snew.ToString());
        }

        /// <summary>
        /// Builds the only action offered when authenticated: a logout descriptor whose Text names
        /// the ChatLogoutUICommand action.
        /// </summary>
        private List<object> GetActions()
        {
            List<object>                                    result;
            ActionCommandDescriptor                         action;

            result                                          = new List<object>();

            action                                          = new ActionCommandDescriptor();
            action.Header                                   = "{CHAT.R.Logout.CommandLabel}";
            action.Text                                     = "action:ChatLogoutUICommand";
            result.Add(action);

            return result;
        }

        protected override void OnControlAttached()
        {
            base.OnControlAttached();

            if (State is Initial)
                SetState(new Reading());
        }

        protected override void OnResultReceived(object result)
        {
            bool done = false;

            // Results that are not session statuses, or that arrive outside Reading, go to the
            // base handler.
            if (State is Reading && result is SessionStatusResult status)
            {
                Result = status;
                done   = true;
            }

            if (!done)
                base.OnResultReceived(result);
        }

        protected override void OnResultComplete()
        {
            if (State is Reading)
            {
                if (Result != null)
                {
                    // Owner is looked up before entering Authenticated, so it is set when the
                    // authenticated template appears.
                    if (!(Result.ActiveUPN is null))
                    {
                        Owner = ContactManager.Instance.Lookup(Result.ActiveUPN);
                        SetState(new Authenticated());
                    }
                    else
                        SetState(new Anonymous());
                }
                else
                {
                    Error = new ChatErrorInfo("M4426-02: session status was not received.");
                    SetState(new Failed());
                }
            }

            // The base completion runs after the new state has been entered.
            base.OnResultComplete();
        }

        #region private classes

        private abstract class ReadyState : StateBase
        {
        }

        private class Reading : StateBase
        {
        }

        private class Authenticated : ReadyState
        {
        }

        private class Anonymous : ReadyState
        {
        }

        private class Failed : ReadyState
        {
        }

        #endregion
    }
}
