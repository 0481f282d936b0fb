/*
 * Exports a password-protected user credential through Loading, Editing, Writing and Confirmation
 * states supplied by the transfer base model. Loading requests the credential status for URI, or
 * for the login session's contact when URI is null. It then stores the status and looks up the
 * matching contact by UPN. Editing enables the export once a credential and a location are
 * present. Effectuating then sends a user-export command for the credential's workspace and moves
 * to Confirmation on completion. From Failed, effectuating restarts loading.
 */
using Applications.Chat.Data;
using Applications.Chat.Models.Abstract;
using QUASADEX.UI.Models.Abstract;
using CS2JS.Attributes;
using DORSANIA.Model;
using System;
using System.Linq;

namespace Applications.Chat.Models
{
    internal partial class UserCredentialExportModel : UserCredentialTransferModel
    {
        public UserCredentialExportModel()
        {
            Verbose = true;
            Header = new TextResourceModel("{CHAT.R.CredentialExport.Header}");
            LeadingSection = new TextResourceModel("{CHAT.R.CredentialExport.LeadingSection}");
        }

        /// <summary>
        /// Session being logged in (authenticated for) credential to export. If not
        /// specified, the Login Session is assumed
        /// </summary>
        public String URI
        {
            get;
            set;
        }


        public CredentialStatus CredentialResult
        {
            get;
            set;
        }


        public CredentialExportResult ExportResult
        {
            get;
            private set;
        }

        [NotifyProperty]
        public partial Object SelectedCredential
        {
            get;
            private set;
        }


        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            // Recomputes CanEffectuate on each transition that leaves the model in Editing.
            if (State is Editing)
            {
                Validate();
            }
        }

        protected override void OnEnterLoading()
        {
            // When URI is null and there is no session result, LogicalPath ends up null, because
            // each step of the fallback is null-conditional.
            SendRequest(new SecurityCommand
            {
                Action = "credential-status",
                LogicalPath = URI ?? this.SessionStatus?.Result?.ContactURI
            });
        }

        protected override void OnEnterWriting()
        {
            // CredentialResult is assigned together with SelectedCredential, which Validate
            // requires. It is therefore present whenever Editing allowed the write to start.
            SendRequest(new SecurityCommand
            {
                Action = "user-export", 
                LogicalPath = this.CredentialResult.WorkspaceURI, 
                Password = this.GetPassword(),
            });
        }


        protected override void OnResultReceived(Object result)
        {
            CredentialStatus status = result as CredentialStatus;
            if (status != null)
            {
                this.CredentialResult = status;
                // If the lookup yields null, Validate keeps the export disabled.
                SelectedCredential = ContactManager.Instance.Lookup(status.UPN);

                return;
            }

            CredentialExportResult exportResult = result as CredentialExportResult;
            if (exportResult != null)
            {
                this.ExportResult = exportResult;
                return;
            }

            base.OnResultReceived(result);
        }


        protected override void OnResultComplete()
        {
            base.OnResultComplete();

            if (State is Loading)
            {
                SetState(new Editing());
                return;
            }

            if (State is Writing)
            {
                SetState(new Confirmation());
                return;
            }

        }

        protected override Boolean Validate()
        {
            CanEffectuate = SelectedCredential != null && Location != null;
            return CanEffectuate;
        }

        protected override Boolean OnEffectuate()
        {
            Editing editing = State as Editing;
            // Passes the Editing state to Writing as the state it came from.
            if (editing != null && CanEffectuate)
            {
                SetState(new Writing(editing));
                return true;
            }

            if (State is Failed)
            {
                SetState(new Loading());
                return true;
            }

            return base.OnEffectuate();
        }
    }
}
