/*
 * Drives a dialog that connects a repository, moving through the states Initial, Connecting,
 * Connected, Failed and Final. The user enters a URI and may pick an owned contact. Effectuating
 * in Initial enters Connecting, and entering Connecting sends a "repository-connect" command. A
 * RepositoryConnectionStatus result is stored in ConnectionStatus, which OnPropertyChanged mirrors
 * into a RecordViewModel for display, and OnResultComplete then chooses Connected or Failed from
 * it. Validate recomputes CanEffectuate after each state entry and each URI change. Effectuating
 * again from Failed returns to Initial, and from Connected it moves to Final.
 */
using System;

using QUASADEX.UI.Models.Abstract;

using CS2JS.Attributes;
using CS2JS.JavaScript;

using DORSANIA;
using DORSANIA.Model;

using Applications.Chat.Data;

namespace Applications.Chat.Models
{
    internal partial class RepositoryConnectModel : InteractiveStatefulModel
    {
        /// <summary>
        /// The contact selector is built on the first read of ActorSelector, not in the
        /// constructor.
        /// </summary>
        private readonly Lazy<ContactSelectionModel> _actorselector;

        [NotifyProperty]
        public partial string URI { get; set; }

        public ContactSelectionModel ActorSelector { get => _actorselector.Value; }

        public string UserName { get; set; }

        [NotifyProperty]
        public partial RepositoryConnectionStatus ConnectionStatus { get; private set; }

        [NotifyProperty]
        public partial object Status { get; private set; }

        #region constructors

        public RepositoryConnectModel()
        {
            Verbose     = true;
            Header      = new TextResourceModel("{CHAT.R.RepositoryConnect.Header}");

            // The factory ValidateActorSelector returns an enabled selector limited to owned
            // contacts.
            _actorselector = new Lazy<ContactSelectionModel>(ValidateActorSelector);
        }

        private ContactSelectionModel ValidateActorSelector()
        {
            ContactSelectionModel result;

            result             = new ContactSelectionModel();
            result.IsEnabled   = true;
            result.OwnedOnly   = true;

            return result;
        }

        #endregion

        private void Validate()
        {
            bool mayEffectuate;

            // In Initial the command is enabled only once URI is non-empty. In every other state
            // it stays enabled, so effectuating can retry from Failed or finish from Connected.
            if (State is Initial)
                mayEffectuate = !URI.IsEmptyString();
            else
                mayEffectuate = true;

            // The property is assigned only when the value differs.
            if (CanEffectuate != mayEffectuate)
                CanEffectuate = mayEffectuate;
        }

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            // Entering Connecting switches the template to "working" and sends the connect request
            // built from the current URI and actor. Initial clears the template.
            if      (snew is Initial)       SetTemplate(null);
            else if (snew is Connecting)   { SetTemplate("working"); SendRequest(CreateConnectCommand()); }
            else if (snew is Connected)     SetTemplate("connected");
            else if (snew is Failed)        SetTemplate("failed");

            // Runs after the template switch so that CanEffectuate matches the state just entered.
            Validate();
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
                case nameof(ConnectionStatus):
                    // A null status sets Status to null instead of wrapping null in a record view.
                    Status = ConnectionStatus != null ? new RecordViewModel(ConnectionStatus) : null;
                    break;

                case nameof(URI):
                    Validate();
                    break;
            }
        }

        protected override bool OnEffectuate()
        {
            bool result = false;

            Trace("@OnEffectuate in state [" + State + "] ...");

            // In Connecting this returns false, so effectuating while the request is pending
            // starts nothing.
            if (State is Initial)
            {
                SetState(new Connecting());
                result = true;
            }
            else if (State is Failed)
            {
                SetState(new Initial());
                result = true;
            }
            else if (State is Connected)
            {
                SetState(new Final());
                result = true;
            }

            return result;
        }

        protected override void OnResultReceived(object result)
        {
            // Only status objects are captured here. Any other result goes to the base handler.
            if (result is RepositoryConnectionStatus status)
                ConnectionStatus = status;
            else
                base.OnResultReceived(result);
        }

        protected override void OnResultComplete()
        {
            base.OnResultComplete();

            // The outcome is decided only in Connecting, once the request completes. Example: a
            // status with IsConnected false and a null Error records the "repository is not
            // connected" error and enters Failed.
            if (State is Connecting)
            {
                RepositoryConnectionStatus status = ConnectionStatus;

                if (status != null)
                {
                    if (status.IsConnected)
                        SetState(new Connected());
                    else
                    {
                        if (status.Error != null)
                            Error = status.Error;
                        else
                            Error = new ChatErrorInfo("E4430-04: repository is not connected.");

                        SetState(new Failed());
                    }
                }

                else
                {
                    Error = new ChatErrorInfo("E4430-05: repository status unavailable.");
                    SetState(new Failed());
                }
            }
        }

        protected override void OnErrorReceived()
        {
            base.OnErrorReceived();
            // Any error reported for the request ends in Failed, and effectuating from Failed
            // returns to Initial.
            SetState(new Failed());
        }

        private void SetTemplate(string template)
        {
            // Template is written only when it changes.
            if (template != Template)
                Template = template;
        }

        private object CreateConnectCommand()
        {
            ChatStatusCommand command;
            ContactModel      actor;

            command = new ChatStatusCommand();
            command.Action = "repository-connect";
            command.Repository = URI;

            // ConnectAs is set only when the selection is a ContactModel. Otherwise the command is
            // sent without it.
            if ((actor = ActorSelector.Selection as ContactModel) != null)
                command.ConnectAs  = actor.UPN;

            return command;
        }

        #region auxiliarry classes

        /// <summary>
        /// These states carry no data. The type checks in EnterState, OnEffectuate and
        /// OnResultComplete select the behaviour for each one.
        /// </summary>
        private class Connecting : StateBase
        {
        }

        private class Connected : StateBase
        {
        }

        private class Failed : StateBase
        {
        }

        #endregion
    }
}
