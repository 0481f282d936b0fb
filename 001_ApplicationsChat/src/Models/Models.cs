/*
 * UI models for a chat client, each bridging user input to chat commands and server results.
 * LoginModel is a state machine: it first asks for the session status, then lets the user create
 * or open an identity key file, sends the chosen ChatStatusCommand while in a Working state, and
 * ends in Final or Failed. ManifestModel turns a ManifestResult into a list of content view
 * models. MessageComposeModel gathers a display name, recipients and publication references into a
 * ChatWriteCommand aimed at the drafts container by default. MessageListingModel adapts listing
 * reads, row highlighting and column order for message headers.
 */
using System;
using System.Collections.Generic;
using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.DotNet;
using DORSANIA.Model;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.Interfaces;
using QUASADEX.Commands.Database;
using DORLERIA.Security.Data;
using DORLERIA.Publications.Data;
using Applications.Chat.Data;
using Applications.Chat.Controls;
using Applications.Chat.Models.Abstract;
using QUASADEX.Commands.Database.Parameters;
using JavaScript = CS2JS.JavaScript;
using DORSANIA;


#region 'Models'
namespace Applications.Chat.Models
{
    #region class LoginModel
    internal partial class LoginModel : InteractiveStatefulModel
    {
        /// <summary>
        /// Entered or derived user name; in PfxOpen, a non-null value is the condition that enables
        /// the effectuate action.
        /// </summary>
        [NotifyProperty]
        public partial string UserName { get; set; }


        [NotifyProperty]
        public partial string Password { get; set; }


        private abstract partial class SubsequentStateBase : StateBase
        {
            /// <summary>
            /// The state to go back to or move on to once this state's work is over; it can be
            /// null, and the Inquiry handling then falls back to a new Options state.
            /// </summary>
            public StateBase Previous { get; private set; }


            public SubsequentStateBase(StateBase previous)
            {
                this.Previous = previous;

            }
        }


        private partial class Inquiry : SubsequentStateBase
        {
            public Inquiry(StateBase previous)
                : base(previous)
            {

            }
        }


        private partial class Options : StateBase
        {
            public Options()
            {

            }
        }


        private partial class PfxCreate : StateBase
        {
            public PfxCreate()
            {

            }
        }


        private partial class PfxOpen : StateBase
        {
            public PfxOpen()
            {

            }
        }


        private partial class PfxStatus : StateBase
        {
            public PfxStatus()
            {

            }
        }


        private partial class Working : SubsequentStateBase
        {
            /// <summary>
            /// The command sent when this state is entered; it is kept as object so any request can
            /// be carried.
            /// </summary>
            public object Command { get; set; }


            public Working(StateBase previous, object command)
                : base(previous)
            {
                this.Command = command;

            }
        }


        private partial class Failed : SubsequentStateBase
        {
            public Failed(StateBase previous)
                : base(previous)
            {

            }
        }


        /// <summary>
        /// Set only from a SessionStatusResult received during Inquiry, and cleared each time
        /// Inquiry is entered.
        /// </summary>
        [NotifyProperty]
        public partial SessionStatusResult SessionResult { get; private set; }


        /// <summary>
        /// Set only from a SecurityStatusResult received while Working; a value with a UserName
        /// makes IsSuccessful true.
        /// </summary>
        [NotifyProperty]
        public partial SecurityStatusResult StatusResult { get; private set; }


        public bool IsSuccessful
        {
            get
            {
                return (this.StatusResult != null)
                    && (this.StatusResult.UserName != null);
            }
        }


        public bool IsCreating
        {
            get { return (this.State is PfxCreate); }
        }


        public bool IsOpening
        {
            get { return (this.State is PfxOpen); }
        }


        [NotifyProperty]
        public partial string ContainerName { get; set; }


        [NotifyProperty]
        public partial object Description { get; private set; }


        /// <summary>
        /// Created on first access of ContainerSelector; the factory wires events and the Container
        /// binding at that moment, not in the constructor.
        /// </summary>
        Lazy<SecurityContainerSelectionModel> _containerselector;
        public SecurityContainerSelectionModel ContainerSelector
        {
            get
            {
                return _containerselector.Value;
            }
        }


        /// <summary>
        /// Bound to the container selector's Selection; its change handler copies the selected
        /// container's Name into UserName.
        /// </summary>
        [NotifyProperty]
        public partial object Container { get; private set; }


        /// <summary>
        /// Header restored by the Inquiry, Options, Working and Failed states; the create and open
        /// states replace it with their own headers.
        /// </summary>
        protected object HeaderDefault { get; private set; }


        /// <summary>
        /// Bound to the repository selector's Location; in PfxCreate it must be non-null, together
        /// with ContainerName, before the action is enabled.
        /// </summary>
        [NotifyProperty]
        public partial string Location { get; private set; }


        Lazy<RepositorySelectionModel> _repositoryselector;
        public RepositorySelectionModel RepositorySelector
        {
            get
            {
                return _repositoryselector.Value;
            }
        }


        /// <summary>
        /// Starts on the "working" template because the real first state is only chosen once the
        /// control is attached and the session inquiry runs.
        /// </summary>
        public LoginModel()
        {
            this.Template = "working";

            this.HeaderDefault = new TextResourceModel("{CHAT.R.IdentityKeyFile.Header}");
            this.Header = this.HeaderDefault;





            _repositoryselector = new Lazy<RepositorySelectionModel>(ValidateRepositorySelector);
            _containerselector = new Lazy<SecurityContainerSelectionModel>(ValidateContainerSelector);

        }


        /// <summary>
        /// Lazy factory for the container selector: creating a new container switches to PfxCreate,
        /// an empty selection while opening also switches to PfxCreate, and Selection flows into
        /// Container through the binding.
        /// </summary>
        SecurityContainerSelectionModel ValidateContainerSelector()
        {
            SecurityContainerSelectionModel ret = new SecurityContainerSelectionModel();

            ret.IsEnabled = true;
            ret.OnCreateNew += OnCreateNewContainer;
            ret.OnSelectionSetChanged += OnContainerSelectionSetChanged;

            BindingFactory.SetBinding(this, nameof(this.Container),
                    BindingFactory.CreateBinding(ret, nameof(ret.Selection)));

            return ret;

        }


        /// <summary>
        /// Lazy factory for the repository selector; its Location is bound into this model's
        /// Location so PfxCreate validation can see it.
        /// </summary>
        RepositorySelectionModel ValidateRepositorySelector()
        {
            RepositorySelectionModel ret = new RepositorySelectionModel();

            ret.EnableAdvertisement = true;

            BindingFactory.SetBinding(this, nameof(this.Location),
                    BindingFactory.CreateBinding(ret, nameof(ret.Location)));

            return ret;


        }


        /// <summary>
        /// Computes whether the current state may be effectuated: PfxOpen needs a UserName,
        /// PfxCreate needs both ContainerName and Location, Failed is always allowed so the user
        /// can go back, and every other state is disallowed. CanEffectuate is written only when it
        /// differs, but TriggerStateChanged runs on every call.
        /// </summary>
        void Validate()
        {
            Boolean cancel = false;

            if (this.State is PfxOpen)
            {
                cancel = (this.UserName != null);
            }
            else if (this.State is PfxCreate)
            {
                cancel = (this.ContainerName != null) && (this.Location != null);
            }
            else if (this.State is Failed)
            {
                cancel = true;
            }

            if (cancel != this.CanEffectuate)
            {
                this.CanEffectuate = cancel;
            }

            this.TriggerStateChanged();

        }


        /// <summary>
        /// Applies the per-state template, header and description, and starts the request for
        /// Inquiry and Working states. Description is reset first, so only the create and open
        /// states show one. Validate runs last so CanEffectuate matches the state that was just
        /// entered.
        /// </summary>
        protected override void EnterState(StateBase snew)
        {

            base.EnterState(snew);

            //
            //  Default values:
            //
            this.Description = null;



            if (snew is Inquiry)
            {
                this.Template = "working";
                this.Header = this.HeaderDefault;
                this.SessionResult = null;

                // The session-status request; its result is captured in OnResultReceived and
                // completion moves on to Inquiry.Previous.
                ChatStatusCommand command = new Applications.Chat.Data.ChatStatusCommand();
                command.Action = "session-status";

                this.SendRequest(command);

            }
            else if (this.State is Options)
            {
                this.Header = this.HeaderDefault;
                this.Template = "options";

            }
            else if (this.State is PfxCreate)
            {
                this.Template = "pfx-create";
                this.Header = new TextResourceModel("{CHAT.R.IdentityKeyFile.Create.Header}");
                this.Description = new TextResourceModel("{CHAT.R.Login.PfxCreate}");

            }
            else if (this.State is PfxOpen)
            {
                this.Template = "pfx-open";
                this.Header = new TextResourceModel("{CHAT.R.IdentityKeyFile.Open.Header}");
                this.Description = new TextResourceModel("{CHAT.R.Login.PfxOpen}");

            }
            else if (this.State is PfxStatus)
            {
                this.Template = "status-result";

            }
            else if (snew is Working)
            {
                // The command was prepared by StartPfxCreate or StartPfxOpen; entering Working is
                // what sends it.
                Working working = (Working)snew;

                this.Template = "working";
                this.Header = HeaderDefault;
                this.SendRequest(working.Command);

            }
            else if (this.State is Failed)
            {
                this.Header = this.HeaderDefault;
                this.Template = "failed";

            }

            this.Validate();

        }


        /// <summary>
        /// Reacts to the bound and edited properties: a container selection is turned into
        /// UserName, and edits to the fields that Validate checks revalidate the action.
        /// </summary>
        protected override void OnPropertyChanged(string name)
        {

            base.OnPropertyChanged(name);

            switch (name)
            {
                case nameof(this.Container):
                    this.Trace("Container := [" + this.Container + "] ...");

                    SecurityContainerResult container = this.Container as SecurityContainerResult;

                    // Any selection that is not a SecurityContainerResult clears UserName, so
                    // PfxOpen cannot be effectuated without a real container.
                    if (container != null)
                    {
                        this.UserName = container.Name;
                    }
                    else
                    {
                        this.UserName = null;
                    }

                    break;


                case nameof(this.UserName):
                    this.Trace(nameof(this.UserName) + " := " + this.UserName + " ...");
                    this.Validate();
                    break;


                case nameof(this.ContainerName):
                    this.Trace(nameof(this.ContainerName) + " := " + this.ContainerName + " ...");
                    this.Validate();
                    break;


                case nameof(this.Location):
                    this.Trace(nameof(this.Location) + " := " + this.Location + " ...");
                    this.Validate();
                    break;


                case nameof(this.CanEffectuate):
                    break;

            }

        }


        /// <summary>
        /// Waits for the control before doing any work, because later steps read the password from
        /// the attached LoginControl.
        /// </summary>
        protected override void OnControlAttached()
        {

            base.OnControlAttached();


            if (this.State is Initial)
            {
                //
                //  Now that the control has come alive, we can inquire about the
                //  session state:  Once that information is obtained, the model's
                //  initial state shall be pushed forward to `Options`:
                //
                this.SetState(new Inquiry(new Options()));

            }

        }


        /// <summary>
        /// Consumes only the result type expected in the current state, a SecurityStatusResult
        /// while Working and a SessionStatusResult during Inquiry; anything else, including a null
        /// or a mismatched type, is passed to the base handler.
        /// </summary>
        protected override void OnResultReceived(object result)
        {
            Boolean enter = false;

            if (this.State is Working)
            {
                SecurityStatusResult status = result as SecurityStatusResult;

                if (status != null)
                {
                    this.StatusResult = status;

                    enter = true;
                }

            }
            else if (this.State is Inquiry)
            {
                SessionStatusResult result2 = result as SessionStatusResult;

                if (result2 != null)
                {
                    this.SessionResult = result2;

                    enter = true;
                }

            }

            if (!enter)
            {

                base.OnResultReceived(result);

            }

        }


        /// <summary>
        /// Chooses the next state once a request ends. On error, a Working state is unwound to
        /// Failed(working.Previous), so that going back from Failed lands on the create or open
        /// form instead of re-sending. Without an error, Inquiry continues to its Previous state,
        /// and a Working request started from PfxCreate or PfxOpen ends in Final. The base handler
        /// runs after the state change in every case.
        /// </summary>
        protected override void OnResultComplete()
        {

            if (this.Error != null)
            {
                Working working = this.State as Working;

                if (working != null)
                {
                    this.SetState(new Failed(working.Previous));

                }
                else
                {
                    this.SetState(new Failed(this.State));

                }

            }
            else
            {
                //
                //  MODEL INQ
                //
                Inquiry inquiry = this.State as Inquiry;

                if (inquiry != null)
                {
                    //
                    //  After session inquiry, update current UI state
                    //  to where we were expecting to be:
                    //
                    this.SetState(inquiry.Previous ?? new Options());

                }
                else
                {
                    Working working = this.State as Working;

                    if (working != null)
                    {
                        //
                        //  MODEL PFX
                        //
                        if (working.Previous is PfxCreate)
                        {
                            this.OnPfxSelected();
                        }
                        else if (working.Previous is PfxOpen)
                        {
                            this.OnPfxSelected();
                        }
                        else
                        {
                            // A Working request whose Previous state is neither PfxCreate nor
                            // PfxOpen is reported as an error and moves to Failed.
                            this.Error = new ChatErrorInfo("E4427-04: TODO: " +
                                "request completed in state [" + working.Previous + "].");

                            this.SetState(new Failed(this.State));

                        }

                    }
                }
            }

            base.OnResultComplete();

        }


        /// <summary>
        /// Both a successful create and a successful open finish the login by moving to Final.
        /// </summary>
        private void OnPfxSelected()
        {
            this.SetState(new Final());
        }


        /// <summary>
        /// The main action depends on the state: it builds and sends the create or open command, or
        /// from Failed returns to the stored previous state. Other states defer to the base.
        /// </summary>
        protected override Boolean OnEffectuate()
        {
            Boolean ret;

            if (this.State is PfxCreate)
            {
                ret = this.StartPfxCreate();

            }
            else if (this.State is PfxOpen)
            {
                ret = this.StartPfxOpen();

            }
            else if (this.State is Failed)
            {
                this.SetState(((Failed)this.State).Previous);

                ret = true;

            }
            else
            {
                ret = base.OnEffectuate();

            }

            return ret;

        }


        /// <summary>
        /// Cancelling the create form falls back to the open form; from any other state it ends the
        /// model in Final. It always reports that it handled the cancel.
        /// </summary>
        protected override Boolean OnCancel()
        {
            if (this.State is PfxCreate)
            {
                this.SetState(new PfxOpen());
            }
            else
            {
                this.SetState(new Final());
            }

            return true;

        }


        /// <summary>
        /// Builds the pfx-create command from ContainerName, the password read from the attached
        /// LoginControl and Location as the repository. Without that control only a warning is
        /// logged and the command goes out without a password. Working keeps the current PfxCreate
        /// state as Previous.
        /// </summary>
        private Boolean StartPfxCreate()
        {
            ChatStatusCommand command = new Applications.Chat.Data.ChatStatusCommand();

            command.Action = "pfx-create";
            command.UserName = this.ContainerName;

            LoginControl control = this.AttachedControl as LoginControl;

            if (control != null)
            {
                command.Password = control.ReadPassword();

            }
            else
            {
                this.Warning("W4814-10: login control unavailable for password.");
            }

            command.Repository = this.Location;

            this.SetState(new Working(this.State, command));

            return true;

        }


        /// <summary>
        /// Builds the pfx-open command, naming the container from the selector's current selection
        /// and falling back to ContainerName when nothing is selected. The password is taken from
        /// the LoginControl when one is attached.
        /// </summary>
        private Boolean StartPfxOpen()
        {
            ChatStatusCommand command = new ChatStatusCommand();

            command.Action = "pfx-open";

            SecurityContainerResult container = this.ContainerSelector.Selection as SecurityContainerResult;

            if (container != null)
            {
                command.UserName = container.Name;
            }
            else
            {
                command.UserName = this.ContainerName;
            }

            LoginControl control = this.AttachedControl as LoginControl;

            if (control != null)
            {
                command.Password = control.ReadPassword();
            }

            this.SetState(new Working(this.State, command));

            return true;

        }


        /// <summary>
        /// Reads StatusResult.UserName directly, so it needs a StatusResult to be present, i.e.
        /// IsSuccessful.
        /// </summary>
        private Boolean StartSession()
        {
            ChatStatusCommand command = new Applications.Chat.Data.ChatStatusCommand();

            command.Action = "session-login";
            command.UserName = this.StatusResult.UserName;

            this.SetState(new Working(this.State, command));

            return true;

        }


        /// <summary>
        /// Switches to the create or open form, but only from Initial, Options or PfxOpen; other
        /// options and other states are ignored. From Initial the target is wrapped in Inquiry so
        /// the session status is fetched first. For example, "pfx-open" in Initial gives
        /// Inquiry(PfxOpen), and once session-status completes the model enters PfxOpen.
        /// </summary>
        public void OnSelectOption(String option)
        {
            StateBase state = null;

            if (this.State is Initial || this.State is Options || this.State is PfxOpen)
            {
                switch (option)
                {
                    case "pfx-create":
                        {
                            state = new PfxCreate();
                        }
                        break;


                    case "pfx-open":
                        {
                            state = new PfxOpen();
                        }
                        break;
                }

            }

            if (state != null && this.State is Initial)
            {
                state = new Inquiry(state);
            }

            if (state != null)
            {
                this.SetState(state);
            }

        }


        /// <summary>
        /// Raised by the container selector's create-new action; it goes through the same rules as
        /// a chosen "pfx-create" option.
        /// </summary>
        private void OnCreateNewContainer(Object sender, EventArgs e)
        {
            this.OnSelectOption("pfx-create");
        }


        /// <summary>
        /// When the selector has no containers left while the open form is shown, switches to the
        /// create form, since there is nothing to open.
        /// </summary>
        private void OnContainerSelectionSetChanged(Object sender, EventArgs e)
        {
            if (this.ContainerSelector.IsEmpty && this.State is PfxOpen)
            {
                this.SetState(new PfxCreate());
            }
        }
    }
    #endregion


    #region class ManifestModel
    internal partial class ManifestModel : InteractiveModel
    {
        [NotifyProperty]
        public partial ManifestResult Manifest { get; set; }


        [NotifyProperty]
        public partial List<Object> Contents { get; private set; }


        /// <summary>
        /// The manifest must not be null, because its Kind is read for the header key. Contents
        /// starts with at most one view of the content (a record set view when the content is an
        /// IRecordSource, otherwise a single-record view when it is non-null). After it come the
        /// views for the rendering templates, in the manifest's order.
        /// </summary>
        public ManifestModel(ManifestResult manifest)
        {
            this.Manifest = manifest;

            this.Header = new TextResourceModel("{CHAT.R.Manifest." + manifest.Kind + "}");

            this.Contents = new List<Object>();

            IRecordSource recordSource = manifest.Content as IRecordSource;

            if (recordSource != null)
            {
                this.Contents.Add(new RecordSetViewModel(recordSource));
            }
            else if (manifest.Content != null)
            {
                this.Contents.Add(new RecordViewModel(manifest.Content));
            }

            if (manifest.RenderingTemplates != null)
            {
                foreach (String template in manifest.RenderingTemplates)
                {
                    switch (template)
                    {
                        case "text-editor":
                            this.Contents.Add(new TextEditorModel()
                            {
                                URI = manifest.URI
                            });
                            break;


                        // Unknown template names are only logged, so the rest of the manifest
                        // still renders.
                        default:
                            this.Warning("W4383-13: manifest rendering " +
                                "template " + template + " ignored.");
                            break;

                    }
                }
            }
        }
    }
    #endregion


    #region class MessageComposeModel
    internal partial class MessageComposeModel : ChatEditModel
    {
        /// <summary>
        /// Action name given to the ChatEditModel base for this editor.
        /// </summary>
        protected override String Action { get { return "message-send"; } }


        /// <summary>
        /// Built on first access of AttachmentActions, through the command manager's translation of
        /// "MessageAttachmentAdd".
        /// </summary>
        Lazy<List<Object>> _attachmentactions;
        public List<Object> AttachmentActions
        {
            get
            {
                return _attachmentactions.Value;
            }
        }


        [NotifyProperty]
        public partial String DisplayName { get; set; }


        [NotifyProperty]
        public partial ContactModel Sender { get; private set; }


        /// <summary>
        /// Lazily created picker; its Selection is bound to SelectedRecipient, which moves each
        /// picked contact into Recipients.
        /// </summary>
        Lazy<ContactSelectionModel> _recipientselector;
        public ContactSelectionModel RecipientSelector
        {
            get
            {
                return _recipientselector.Value;
            }
        }


        /// <summary>
        /// Lazily created list of chosen recipients; each change to its Contacts revalidates the
        /// editor.
        /// </summary>
        Lazy<MessageRecipientsModel> _recipients;
        public MessageRecipientsModel Recipients
        {
            get
            {
                return _recipients.Value;
            }
        }


        [NotifyProperty]
        public partial Object SelectedRecipient { get; set; }


        /// <summary>
        /// References added through WithReference; they are copied into the write command, and
        /// FetchPreviousMessage scans them to find a replied-to or forwarded message.
        /// </summary>
        public ObservableCollection<PublicationReference> References { get; }


        [NotifyProperty]
        public partial Object PreviousMessage { get; set; }


        /// <summary>
        /// Sender is taken from the application's current session owner when the model is created;
        /// later session changes are not reflected.
        /// </summary>
        public MessageComposeModel()
        {
            this.Verbose = true;

            this.References = new ObservableCollection<PublicationReference>();

            this.Header = new TextResourceModel("{CHAT.R.MessageCompose.Header}");

            // Requires ApplicationControl.Model.SessionStatus to be available at construction
            // time.
            this.Sender = ApplicationControl.Model.SessionStatus.Owner;

            _recipients = new Lazy<MessageRecipientsModel>(this.ValidateRecipients);
            _recipientselector = new Lazy<ContactSelectionModel>(this.ValidateRecipientSelector);

            _attachmentactions = new Lazy<List<Object>>(ValidateAttachmentActions);

        }


        List<Object> ValidateAttachmentActions()
        {
            List<Object> retlist = new List<object>();

            retlist.Add(ActionCommandManager.Translate("MessageAttachmentAdd"));

            return retlist;
        }


        public MessageComposeModel WithPreviousMessage()
        {

            return this;

        }


        ContactSelectionModel ValidateRecipientSelector()
        {
            ContactSelectionModel ret = new ContactSelectionModel();

            BindingFactory.SetBinding(this, nameof(this.SelectedRecipient),
                    BindingFactory.CreateBinding(ret, nameof(ret.Selection)));

            return ret;
        }


        MessageRecipientsModel ValidateRecipients()
        {
            MessageRecipientsModel ret = new MessageRecipientsModel();

            ret.Contacts.CollectionChanged += OnRecipientsChanged;

            return ret;
        }


        private void OnRecipientsChanged(Object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            this.Trace("found " + this.Recipients.Contacts.Count + "recipient(s).");

            this.Validate();
        }


        /// <summary>
        /// Editing is valid only with a non-empty DisplayName and at least one recipient; Content
        /// is not checked.
        /// </summary>
        protected override Boolean ValidateEditing()
        {
            return !JavaScript.Utility.IsEmptyString(this.DisplayName)
                && (!this.Recipients.IsEmpty);
        }


        /// <summary>
        /// Fluent setup helper; a null or empty UPN is ignored, so callers can chain it
        /// unconditionally.
        /// </summary>
        public MessageComposeModel WithRecipient(String upn)
        {
            if (!JavaScript.Utility.IsEmptyString(upn))
            {
                this.Recipients.AddContact(upn);
            }

            return this;

        }


        /// <summary>
        /// Fluent setup helper that records a publication reference; the relation strings
        /// "InResponseTo" and "ForwardedFrom" also drive FetchPreviousMessage.
        /// </summary>
        public MessageComposeModel WithReference(String pubid, String relation)
        {
            this.References.Add(new DORLERIA.Publications.Data.PublicationReference(pubid, relation));

            return this;

        }


        /// <summary>
        /// Extends the base command with the display name, the references, and one "recipient"
        /// participant per contact. ContainerURI is set to the drafts container, when it is unset,
        /// before the base command is created.
        /// </summary>
        protected override ChatWriteCommand CreateWriteCommand()
        {

            //
            //  For now, we just always create a draft, for all contents.
            //
            if(this.ContainerURI == null)
            {
                this.ContainerURI = "chat:message-drafts";
            }

            ChatWriteCommand command = base.CreateWriteCommand();

            command.DisplayName = this.DisplayName;

            // The References and AccessControl lists are created only when there is at least one
            // item, so either of them stays null when its source is empty.
            foreach (PublicationReference reference in this.References)
            {
                if (command.References == null)
                {
                    command.References = new List<PublicationReference>();
                }

                command.References.Add(reference);

            }

            foreach (ContactModel contact in this.Recipients.Contacts)
            {
                if (command.AccessControl == null)
                {
                    command.AccessControl = new AccessControlCollection();
                }

                // Each contact is granted access through its UPN with the "recipient" role.
                command.AccessControl.WithParticipant(contact.UPN, "recipient");

            }

            return command;

        }


        /// <summary>
        /// Turns a picker selection into a recipient: a ContactModel is added to Recipients and the
        /// picker is cleared so the same control can pick the next one. Any other value only
        /// revalidates.
        /// </summary>
        protected override void OnPropertyChanged(string name)
        {

            base.OnPropertyChanged(name);

            if (name == nameof(this.SelectedRecipient))
            {
                this.Trace(nameof(this.SelectedRecipient) + " := " + this.SelectedRecipient);

                ContactModel contact = this.SelectedRecipient as ContactModel;

                if (contact != null)
                {
                    this.Recipients.Add(contact);

                    this.RecipientSelector.ClearSelection();
                }

                this.Validate();

            }
            else if (name == nameof(this.DisplayName))
            {
                this.Validate();
            }
            else if (name == nameof(this.Content))
            {
                // Logs only the length of Content, not its text.
                this.Trace(nameof(this.Content) + " := " +
                        (this.Content == null ? "(none)" : this.Content.Length + " character(s)") + ".");

            }

        }


        /// <summary>
        /// On entering Editing, looks up the referenced previous message before revalidating.
        /// </summary>
        protected override void EnterState(StateBase snew)
        {

            base.EnterState(snew);

            if (snew is Editing)
            {
                this.FetchPreviousMessage();
            }

            this.Validate();

        }


        /// <summary>
        /// The first reference whose relation is "InResponseTo" or "ForwardedFrom" wins, and the
        /// method returns at once. PreviousMessage then holds only that publication identifier.
        /// With no such reference, PreviousMessage is left unchanged.
        /// </summary>
        private void FetchPreviousMessage()
        {
            String pid = null;

            foreach (PublicationReference reference in this.References)
            {
                switch (reference.Relation)
                {
                    case "InResponseTo":
                        pid = reference.PublicationIdentifier;
                        break;


                    case "ForwardedFrom":
                        pid = reference.PublicationIdentifier;
                        break;

                }

                if (pid != null)
                {
                    this.PreviousMessage = new MessageViewModel()
                    {
                        PublicationIdentifier = pid
                    };

                    //
                    //  This fetch is done from the view side.
                    //
                    return;
                }
            }
        }
    }
    #endregion


    #region class MessageListingModel
    internal partial class MessageListingModel : ChatListingModel
    {
        [NotifyProperty]
        public partial String ConversationRoot { get; set; }


        [NotifyProperty]
        public partial String CurrentMessagePID { get; set; }


        protected override Type RecordType { get { return typeof(MessageHeader); } }


        public MessageListingModel()
        {
            this.Header = new TextResourceModel("{CHAT.R.MessageListing.Header}");
        }




        /// <summary>
        /// A MessageHeader opens at its WorkspaceURI; other items use the base URI.
        /// </summary>
        public override String GetItemURI(Object usercontext)
        {
            String ret;

            MessageHeader message = usercontext as MessageHeader;

            if (message != null)
            {
                ret = message.WorkspaceURI;
            }
            else
            {
                ret = base.GetItemURI(usercontext);
            }

            return ret;
        }


        /// <summary>
        /// Points the table's row class at RowCssClass, which ApplyItems fills for each message.
        /// </summary>
        protected override TableViewModel ValidateTable()
        {

            TableViewModel ret = base.ValidateTable();

            ret.RowClassProperty = "RowCssClass";

            return ret;

        }


        /// <summary>
        /// Builds a "message-listing" read carrying this model's pagination and filtering
        /// overrides.
        /// </summary>
        protected override Object CreateReadRequest()
        {
            ChatReadCommand command = new ChatReadCommand();

            //
            //  Some request parameters are already contextually established:
            //
            command.ResultRequested = "message-listing";
            command.Pagination = this.BuildPaginationParameters();
            command.Filtering = this.BuildFilteringParameters();

            return command;

        }


        /// <summary>
        /// When the table has a current item, its Offset and Fetch replace the base window. For
        /// example, Offset 40 with Fetch 20 requests Skip 40, Top 20.
        /// </summary>
        protected override RecordSetPaginationParameters BuildPaginationParameters()
        {

            RecordSetPaginationParameters ret = base.BuildPaginationParameters();

            //
            //  Overrides for "this" model:
            //
            if (this.Table.CurrentItem != null)
            {
                ret.Skip = this.Table.CurrentItem.Offset;
                ret.Top = this.Table.CurrentItem.Fetch;
            }

            return ret;

        }


        /// <summary>
        /// With ConversationRoot set, the read is filtered on that root; when it is null, the base
        /// filtering is used unchanged.
        /// </summary>
        protected override RecordSetFilteringParameters BuildFilteringParameters()
        {

            RecordSetFilteringParameters ret = base.BuildFilteringParameters();

            //
            //  Overrides for "this" model:
            //
            if (this.ConversationRoot != null)
            {
                ret = ret.WithFilter("ConversationRoot", this.ConversationRoot, false);
            }

            return ret;

        }


        /// <summary>
        /// Sets the CSS class of every MessageHeader row before the base applies them; the row
        /// whose PublicationIdentifier equals CurrentMessagePID gets the extra HighlightRow class.
        /// Rows of other types are left as they are.
        /// </summary>
        protected override Boolean ApplyItems(IRecordSource source)
        {

            //
            //  Overrides for "this" model:
            //
            foreach (Object row in source.GetRecords())
            {
                MessageHeader message = row as MessageHeader;

                if (message != null)
                {
                    if (message.PublicationIdentifier == this.CurrentMessagePID)
                    {
                        message.RowCssClass = "MessageListingRow HighlightRow";
                    }
                    else
                    {
                        message.RowCssClass = "MessageListingRow";
                    }
                }
            }

            return base.ApplyItems(source);
        }


        /// <summary>
        /// Gives the DisplayName column Position -10 before the base applies the descriptor; the
        /// other columns keep the positions they came with.
        /// </summary>
        protected override Boolean ApplyDescriptor(RecordSetDescriptor descriptor)
        {

            //
            //  Overrides for "this" model:
            //
            foreach (ColumnDescriptor column in descriptor.Columns)
            {
                switch (column.Name)
                {

                    case nameof(MessageHeader.DisplayName):

                        column.Position = -10;

                        break;
                }
            }

            return base.ApplyDescriptor(descriptor);
        }


    }
    #endregion


    #region class MessageRecipientsModel
    /// <summary>
    /// Participant collection for message recipients, with removal enabled so the user can drop
    /// chosen contacts.
    /// </summary>
    internal class MessageRecipientsModel : ParticipantsCollectionModel
    {
        #region DESIGN
        public MessageRecipientsModel()
        {
            CanRemove = true;
        }
        #endregion
    }
    #endregion

}
#endregion
