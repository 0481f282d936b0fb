/*
 * Shows the status of one repository, identified by Location. Setting Location enters Inquiry,
 * which clears Status, sends a "repository-status" request and shows the "working" template. A
 * RepositoryConnectionStatus received during Inquiry becomes Status. When the request completes, a
 * non-null Status moves the model to Ready, which clears the template. Each change of Status
 * recomputes Header.
 */
using System;

using QUASADEX.UI.Models.Abstract;
using Applications.Chat.Data;

namespace Applications.Chat.Models
{
    internal partial class RepositoryStatusModel : InteractiveStatefulModel
    {
        [CS2JS.Attributes.NotifyProperty]
        public partial RepositoryConnectionStatus Status { get; private set; }

        [CS2JS.Attributes.NotifyProperty]
        public partial string Location { get; set; }

        #region constructors

        public RepositoryStatusModel()
        {
            // This template shows until a Location is set.
            Template = "unavailable";
        }

        #endregion

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            if (snew is Inquiry)
            {
                // Clearing Status also runs ApplyStatus, so the header reads "(unavailable)" while
                // the request is pending.
                Status   = null;
                SendRequest(new ChatStatusCommand() { Action = "repository-status", Repository = this.Location });
                Template = "working";
            }
            else if (snew is Ready)
            {
                Template = null;
            }
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
                case nameof(Location):
                    // Every Location change restarts the inquiry, including from Ready.
                    SetState(new Inquiry());
                    break;

                case nameof(Status):
                    ApplyStatus();
                    break;
            }
        }

        protected override void OnResultReceived(object result)
        {
            bool done = false;

            // A status that arrives outside Inquiry goes to the base handler instead of being
            // stored.
            if (State is Inquiry && result is RepositoryConnectionStatus status)
            {
                Status = status;
                done   = true;
            }

            if (!done)
                base.OnResultReceived(result);
        }

        protected override void OnResultComplete()
        {
            base.OnResultComplete();

            if (State is Inquiry)
            {
                // If no status arrived, the model stays in Inquiry with the "working" template.
                if (Status != null)
                    SetState(new Ready());
            }
        }

        private void ApplyStatus()
        {
            if (Status != null)
                Header = Status.DisplayName ?? Status.Location;
            else
                Header = "(unavailable)";
        }

        #region private classes

        private class Inquiry : StateBase
        {
        }

        private class Ready : StateBase
        {
        }

        #endregion
    }
}
