/*
 * Adds an existing workspace contact to the user's contact list in three steps. Attaching the
 * control with a WorkspaceURI starts Loading, which reads the contact record; a received record
 * leads to Editing, which shows it and enables Effectuate, while no record leads to Failed.
 * Effectuate then enters Inserting, which sends a contact-add write to "@/contacts" with the
 * WorkspaceURI as argument, and OnResultComplete ends in Final or Failed depending on whether a
 * write result arrived.
 */
using System;
using CS2JS.JavaScript;
using CS2JS.Attributes;
using DORSANIA.Model;
using QUASADEX.UI.Models.Abstract;
using Applications.Chat.Data;


namespace Applications.Chat.Models
{
    partial class ContactAddModel
        : InteractiveStatefulModel
    {
        class Loading : StateBase
        {
        }

        class Editing : StateBase
        {

        }


        class Inserting : StateBase
        {

        }


        class Failed : StateBase
        {

        }


        /// <summary>
        /// Set on entering Editing to a record view of the loaded contact.
        /// </summary>
        public Object Details { get; set; }


        [NotifyProperty]
        public partial ContactModel Contact { get; private set; }


        [NotifyProperty]
        public partial String Description { get; private set; }

        [NotifyProperty]
        public partial String DisplayName { get; private set; }


        [NotifyProperty]
        public partial ContactRecord ExistingResult { get; private set; }

        [NotifyProperty]
        public partial String WorkspaceURI { get; set; }

        public ChatWriteResult WriteResult { get; private set; }


        public ContactAddModel()
        {
            Template = "working";
            Header = new TextResourceModel("{CHAT.R.Command.ContactAdd.Dialog.Header}");
        }

        protected override void EnterState(InteractiveStatefulModel.StateBase snew)
        {
            base.EnterState(snew);

            if (snew is Loading)
            {
                // Cleared first so OnResultComplete can tell whether this read returned a record.
                ExistingResult = null;
                Template = "working";
                SendRequest(new ChatReadCommand { ResultRequested = "contact", LogicalPath = WorkspaceURI});
            }
            else if (snew is Inserting)
            {
                SendRequest(new ChatWriteCommand { Action = "contact-add", LogicalPath = "@/contacts", Argument = WorkspaceURI });

            }
            else if (snew is Editing)
            {
                // ExistingResult is not null here, because Editing is entered only after
                // OnResultComplete has found a loaded record.
                Details = new RecordViewModel(this.ExistingResult);

                // Gets the contact model for the record's UPN from ContactManager.
                Contact = ContactManager.Instance.Lookup(ExistingResult.UPN);

                DisplayName = ExistingResult.DisplayName;
                Description = ExistingResult.Description;

                CanEffectuate = true;

                Template = "editing";
            }
            else if (snew is Failed)
            {
                Template = "failed";
            }
        }


        protected override void OnControlAttached()
        {
            base.OnControlAttached();

            // Loading starts only from Initial and only when a WorkspaceURI is set; otherwise the
            // model stays in Initial with the working template from the constructor.
            if (State is InteractiveStatefulModel.Initial)
            {
                if (WorkspaceURI != null)
                {
                    SetState(new Loading());
                }
            }
        }



        /// <summary>
        /// Claims a ContactRecord only while Loading and a ChatWriteResult only while Inserting;
        /// anything else goes to the base handler.
        /// </summary>
        protected override void OnResultReceived(Object result)
        {
            bool used = false;
            if (State is Loading)
            {
                var existing = result as ContactRecord;
                if (existing != null)
                {
                    this.ExistingResult = existing;

                    used = true;
                }
            }
            else 
                if (State is Inserting)
            {
                var write = result as ChatWriteResult;
                if (write != null)
                {
                    this.WriteResult = write;

                    used = true;
                }
            }
            if (!used)
            {
                base.OnResultReceived(result);
            }
        }



        /// <summary>
        /// Decides the outcome once the reply is complete; completions in other states change
        /// nothing here, and the base completion is not called.
        /// </summary>
        protected override void OnResultComplete()
        {
            if (State is Loading)
            {
                if (this.ExistingResult != null)
                {
                    SetState(new Editing());
                }
                else
                {
                    SetState(new Failed());
                }
            }
            else if (State is Inserting)
            {
                if (WriteResult != null)
                {
                    SetState(new Final());
                }
                else
                {
                    SetState(new Failed());
                }
            }
        }



        /// <summary>
        /// Effectuate is consumed only in Editing, where it starts the insert.
        /// </summary>
        protected override bool OnEffectuate()
        {
            if (this.State is Editing)
            {
                SetState(new Inserting());
                return true;
            }
            else
            {
                return base.OnEffectuate();
            }
        }
    }
}
