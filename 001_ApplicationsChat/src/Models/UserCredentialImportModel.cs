/*
 * Imports a user credential from a transfer code and then, after confirmation, logs in as the
 * imported user. Loading requests the credential status and leads to Editing, where a transfer
 * code and a user name must be entered. The first Writing sends user-import with the password,
 * stores the returned CredentialStatus and ends in Confirmation. Confirmation shows a note and
 * exposes the credential as Result. Effectuating in Confirmation starts a second Writing, which
 * sends session-login for the credential's UPN and ends in Final. Writing.Previous tells the two
 * writes apart.
 */
using Applications.Chat.Data;
using Applications.Chat.Models.Abstract;
using QUASADEX.UI.Models.Abstract;
using CS2JS.Attributes;
using CS2JS.JavaScript;
using DORSANIA.Model;
using System;
using System.Linq;
using JavaScript = CS2JS.JavaScript;

namespace Applications.Chat.Models
{
    internal partial class UserCredentialImportModel : UserCredentialTransferModel
    {
        public UserCredentialImportModel()
        {
            Header = new TextResourceModel("{CHAT.R.CredentialImport.Header}");
        }

        /// <summary>
        /// To be imported 
        /// </summary>
        [NotifyProperty]  
        public partial String TransferCode
        {
            get;
            set;
        }

        /// <summary>
        /// The credential data to import
        /// </summary>
        [NotifyProperty]
        public partial CredentialStatus Credential
        {
            get;
            private set;
        }


        public SessionStatusResult LoginResult
        {
            get;
            private set;
        }

        [NotifyProperty]
        public partial String UserName
        {
            get;
            set;
        }


        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            // Every state other than Confirmation clears LeadingSection and Result, so the
            // confirmation note appears only there.
            if (snew is Confirmation)
            {
                LeadingSection = new TextResourceModel("{CHAT.R.CredentialImport.ConfirmNote}");
                Result = Credential;
            }
            else
            {
                LeadingSection = null;
                Result = null;
            }

            // Revalidates on every transition, since CanEffectuate depends on the state as well as
            // on the inputs.
            Validate();
        }

        protected override void OnEnterLoading()
        {
            SendRequest(new SecurityCommand
            {
                Action = "credential-status"
            });
        }

        protected override void OnEnterWriting()
        {
            Writing writing = State as Writing;
            // A previous state of Editing means the import step. Any other previous state sends
            // the login; OnEffectuate creates that kind of Writing only from Confirmation.
            if (writing != null && writing.Previous is Editing)
            {
                SendRequest(new SecurityCommand
                {
                    Action = "user-import",
                    TransferCode = TransferCode,
                    UserName = UserName,
                    Password = GetPassword()
                });
            }
            else // assume it was coming from Confirmed mode
            {
                // UserName is null when the import stored no credential.
                SendRequest(new ChatStatusCommand
                {
                    Action = "session-login",
                    UserName = Credential?.UPN
                });
            }
        }


        protected override void OnResultReceived(Object result)
        {
            // Results are captured only while Writing, so the credential-status reply received
            // during Loading goes to the base handling.
            Writing writing = State as Writing;
            if (writing != null)
            {
                CredentialStatus credential = result as CredentialStatus;
                if (credential != null)
                {
                    this.Credential = credential;
                    return;
                }

                SessionStatusResult loginResult = result as SessionStatusResult;
                if (loginResult != null)
                {
                    this.LoginResult = loginResult;
                    return;
                }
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

            Writing writing = State as Writing;
            if (writing != null)
            {
                // Completing the import leads to Confirmation; completing the login ends the flow
                // in Final.
                if (writing.Previous is Editing)
                {
                    SetState(new Confirmation());
                }
                else
                {
                    SetState(new Final());
                }
            }

        }

        protected override Boolean OnEffectuate()
        {
            Trace("@OnEffectuate [" + State?.ToString() + "] can " + CanEffectuate.ToString() + " ...");

            Editing editing = State as Editing;
            if (editing != null && CanEffectuate)
            {
                SetState(new Writing(editing));
                return true;
            }

            // From Failed, both effectuate and cancel restart loading.
            if (State is Failed)
            {
                SetState(new Loading());
                return true;
            }

            // Confirmation needs no CanEffectuate check here, because Validate always sets the
            // flag true in that state.
            Confirmation confirm = State as Confirmation;
            if (confirm != null)
            {
                SetState(new Writing(confirm));
                return true;
            }

            return base.OnEffectuate();
        }


        protected override Boolean OnCancel()
        {
            if (State is Failed)
            {
                SetState(new Loading());
                return true;
            }

            return base.OnCancel();
        }


        protected override void OnPropertyChanged(String name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
                // A change to any input that the Editing check depends on, or to the password
                // binding, revalidates at once.
                case nameof(UserName):
                case nameof(PasswordBlinding):
                case nameof(TransferCode):
                    Validate();
                    break;
            }
        }

        protected override Boolean Validate()
        {
            Boolean newValue;

            if (State is Editing)
            {
                // For example, TransferCode "X" with an empty UserName gives false, and filling
                // both gives true.
                newValue = !JavaScript.Utility.IsEmptyString(TransferCode)
                        && !JavaScript.Utility.IsEmptyString(UserName);
            }
            else if (State is Confirmation || State is Failed)
            {
                newValue = true;
            }
            else
            {
                newValue = false;
            }

            // Raises a state-change notification only when the flag actually flips, so validations
            // that change nothing stay silent.
            if (newValue != CanEffectuate)
            {
                CanEffectuate = newValue;
                TriggerStateChanged();
            }

            return CanEffectuate;
        }
    }
}
