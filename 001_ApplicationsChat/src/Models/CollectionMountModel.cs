/*
 * Drives a dialog that mounts a chat collection, either by creating one from a template or by
 * opening an existing collection URI, as a state machine on top of PublishModel. When no
 * WorkspaceURI is set, attaching the control picks the first state: a status query when
 * CollectionURI is already known, flow selection otherwise. Entering each state sets the view
 * Template and may send a server command, and the replies arriving in OnResultReceived and
 * OnResultComplete move the model on. Input changes rerun ValidateInput, which drives
 * CanEffectuate. Effectuate walks from an input state through Validating, Validated and Publishing
 * to Completed, while Cancel steps back where it can.
 */
using System;
using DORSANIA;
using DORSANIA.Model;
using Applications.Chat.Data;
using CS2JS.JavaScript;
using CS2JS.Attributes;
using QUASADEX.UI;
using QUASADEX.UI.Models.Abstract;

namespace Applications.Chat.Models
{
    partial class CollectionMountModel
        : PublishModel
    {
        /// <summary>
        ///  Source selection state when no collection uri is known
        /// </summary>
        class FlowSelection : InteractiveStatefulModel.StateBase
        {

        }

        /// <summary>
        /// create new collection flow
        /// </summary>
        class Creating : InteractiveStatefulModel.StateBase
        {

        }

        /// <summary>
        ///  query the server for the status of the collection uri
        /// </summary>
        class QueryURI : InteractiveStatefulModel.StateBase
        {
            public QueryURI()
            {
            }
        }

        /// <summary>
        /// Client request for a structure to edit
        /// </summary>
        class OpenURI : InteractiveStatefulModel.StateBase
        {
        }

        /// <summary>
        /// Process mount.
        /// </summary>
        class Mounting : InteractiveStatefulModel.IntermediateStateBase
        {
            /// <summary>
            /// Entering this state sends the request built by CreateMountRequest, keeping the state
            /// it came from as Previous.
            /// </summary>
            public Mounting(StateBase previous) : base(previous)
            {
            }

        }


        /// <summary>
        ///  Server request to validate the collection
        /// </summary>
        class Validating : InteractiveStatefulModel.IntermediateStateBase
        {
            /// <summary>
            /// Entered from OnEffectuate with the input state (OpenURI, Creating or Editing) as
            /// Previous, so later steps can return to or inspect that state.
            /// </summary>
            public Validating(StateBase previous) : base(previous)
            {
            }
        }

        /// <summary>
        /// Validation result from server available
        /// </summary>
        class Validated : InteractiveStatefulModel.IntermediateStateBase
        {
            /// <summary>
            /// Takes the same Previous as the Validating state it replaces, so Cancel returns to
            /// the original input state and Publishing can still see whether the flow began in
            /// Creating.
            /// </summary>
            public Validated(StateBase previous) : base(previous)
            {
            }
        }

        /// <summary>
        /// Created on the first read of TemplateSelector by ValidateTemplateSelector, so the
        /// selector and its binding exist only once something asks for them.
        /// </summary>
        Lazy<CollectionTemplateSelectionModel> _templateselector ;

        
        
        /// <summary>
        /// true en sharing templates such to show
        /// the participation states.
        /// </summary>
        [NotifyProperty]
        public partial bool AreParticipantsVisible
        {
            get;
            // Set only from OnPropertyChanged, as IsSharingTemplate(CollectionTemplate), each time
            // the template changes.
            private set;
        }

        /// <summary>
        /// Collection template at validation 
        /// </summary>
        [NotifyProperty]
        public partial String CollectionTemplate { get; set; }


        /// <summary>
        /// Decides the first state at control attach (QueryURI when set) and is the only input
        /// ValidateInput requires in OpenURI; each change reruns validation.
        /// </summary>
        [NotifyProperty]
        public partial String CollectionURI { get; set; }


        /// <summary>
        /// Filled from the collection-status reply only while in QueryURI; OnResultComplete reads
        /// it to choose between Completed and OpenURI.
        /// </summary>
        [NotifyProperty]
        public partial CollectionStatus CollectionStatus { get; private set; }

        /// <summary>
        /// Set from the ChatCreateResult of validation or publishing; each change rebuilds
        /// ResultView from it, or clears ResultView when null.
        /// </summary>
        [NotifyProperty]
        public partial ChatCreateResult CreateResult { get; private set; }


        /// <summary>
        /// Holds the last value passed to SetFlow, stored even when that value is not supported;
        /// OnCancel checks it for "open-uri".
        /// </summary>
        [NotifyProperty]
        public partial String Flow { get; private set; }

        [NotifyProperty]
        public partial String LogicalName { get; set; }



        /// <summary>
        /// Set from the collection status when the collection is already mounted, or from the
        /// result's PresentationPath after publishing.
        /// </summary>
        [NotifyProperty]
        public partial String MountPath { get; private set; }
        


        [NotifyProperty]
        public partial String PresentationDirectory { get; set; }



        [NotifyProperty]
        public partial RecordViewModel ResultView { get; private set; }



        /// <summary>
        /// Reading this creates the selector on first use, including when OnApplyExisting runs.
        /// </summary>
        [NotifyProperty]
        public CollectionTemplateSelectionModel TemplateSelector
        {
            get
            {
                return _templateselector.Value;
            }
        }



        public CollectionMountModel()
        {
            Verbose = true;
            Header = new TextResourceModel("{CHAT.R.CollectionMount.Header}");
            _templateselector = new Lazy<CollectionTemplateSelectionModel>(
                ValidateTemplateSelector);
            Trace("ctor");
        }

        /// <summary>
        /// Builds the template selector with automatic selection on, seeds TemplateKey with the
        /// current CollectionTemplate, then binds TemplateKey to this model's CollectionTemplate so
        /// the two stay linked.
        /// </summary>
        CollectionTemplateSelectionModel ValidateTemplateSelector()
        {
            var selector = new CollectionTemplateSelectionModel();
            selector.IsAutomaticSelectionEnabled = true;
            selector.TemplateKey = CollectionTemplate;
            BindingFactory.SetBinding(selector,"TemplateKey",
                BindingFactory.CreateBinding(this,"CollectionTemplate"));
            return selector;
        }


        /// <summary>
        /// Recomputes CanEffectuate from the state and inputs: Creating and Editing need both a
        /// template and a DisplayName, OpenURI needs only CollectionURI, and every other state
        /// disables effectuating. For example, in Creating with CollectionTemplate "SharedFolder"
        /// and an empty DisplayName the result is false.
        /// </summary>
        void ValidateInput()
        {
            var hastemplate
                = !Utility.IsEmptyString(CollectionTemplate);
            var hasname
                = !Utility.IsEmptyString(DisplayName);

            var hasuri
                = !Utility.IsEmptyString(CollectionURI);

            bool newstate;

            if (State is Creating)
            {
                newstate = hastemplate && hasname;
            }
            else
            if (base.State is PublishModel.Editing)
            {
                newstate = hastemplate && hasname;
            }
            else
                if (State is OpenURI)
            {
                newstate = hasuri;
            }
            else
            {
                newstate = false;
            }

            // Assigns only on a real change, since each CanEffectuate change calls
            // TriggerStateChanged through OnPropertyChanged.
            if (CanEffectuate != newstate)
            {
                CanEffectuate = newstate;
            }
        }





        /// <summary>
        /// Accepted only in FlowSelection; returns true for "create-new" (enters Creating) and
        /// "open-uri" (enters OpenURI), and false for any other value or any call from another
        /// state, where Flow stays unchanged.
        /// </summary>
        public bool SetFlow(string flow)
        {
            var rc = false;
            if (State is FlowSelection)
            {
                Flow = flow;
                switch (Flow)
                {
                    case "create-new":
                        SetState(new Creating());
                        rc = true;
                        break;
                    case "open-uri":
                        SetState(new OpenURI());
                        rc = true;
                        break;
                    default:
                        Warning("W4528-08: flow " + Flow + "not supported.");
                        break;

                }
            }
            return rc;
        }


        /// <summary>
        /// Runs the base entry first, then picks the view Template for the new state and, for the
        /// working states, sends the server request whose replies later arrive in OnResultReceived.
        /// </summary>
        protected override void EnterState(InteractiveStatefulModel.StateBase snew)
        {
            base.EnterState(snew);

            if (snew is FlowSelection)
            {
                Template = "flow-selection";
            }
            else
            if (snew is Creating)
            {
                Template = "editing";
            }
            else
            if (snew is QueryURI)
            {
                Template = "working";
                SendRequest(
                    new ChatManifestCommand
                    {
                        Action = "collection-status",
                        CollectionURI = this.CollectionURI
                    });
            }
            else
            if (snew is OpenURI)
            {
                Template = "open-uri";
                // CanEffectuate depends on the state, so it is recomputed on entering OpenURI even
                // though no input changed.
                ValidateInput();
            }
            else
            if (snew is Validating)
            {
                Template = "working";
                // Built while the state is Validating, so CreatePublishCommand gives Action
                // "validate".
                SendRequest(
                    CreatePublishCommand());
            }
            else
            if (snew is Mounting)
            {
                Template = "working";
                SendRequest(
                    CreateMountRequest());

            }
            else
            if (snew is Validated)
            {
                Template = "validated";
            }
        }


        /// <summary>
        /// Builds a bare validate command carrying only the collection URI, without the properties
        /// and template that CreatePublishCommand adds.
        /// </summary>
        private object CreateMountRequest()
        {
            var rc = new ChatCreateCommand();
  
            rc.CollectionURI = this.CollectionURI;
            rc.Action = "validate";

            return rc;
        }

        /// <summary>
        /// Without a WorkspaceURI the model chooses its own first state and skips the base attach;
        /// from Initial it queries the server when a collection URI is already known and otherwise
        /// shows flow selection, and any other state is left as it is.
        /// </summary>
        protected override void OnControlAttached()
        {
            if (WorkspaceURI == null)
            {
                if (State is Initial)
                {
                    if (!Utility.IsEmptyString(CollectionURI))
                    {
                        SetState(new QueryURI());
                    }
                    else
                    {
                        SetState(new FlowSelection());
                    }
                }
            }
            else
            {
                base.OnControlAttached();
            }
        }


        /// <summary>
        /// Runs the base handling first, then reacts per property; validation is collected in a
        /// flag so it runs once, after the switch, for changes to the URI, the template or the
        /// display name.
        /// </summary>
        protected override void OnPropertyChanged(string name)
        {
            var validateinput = false;

            base.OnPropertyChanged(name);

            switch (name)
            {
                case "WorkspaceURI":
                    break;
                case "CreateResult":
                    ResultView
                        = CreateResult == null ? null : new RecordViewModel(CreateResult);
                    break;
                case "CollectionURI":
                    validateinput = true;
                    break;
                case "CanEffectuate":
                    TriggerStateChanged();
                    break;
                case "CollectionTemplate":
                    Trace("CollectionTemplate := " + CollectionTemplate);
                    validateinput = true;
                    AreParticipantsVisible
                        = IsSharingTemplate(CollectionTemplate);
                    break;
                case "DisplayName":
                    validateinput = true;
                    break;
                case "Template":
                    break;
                case "MountPath":
                    break;
                case "Location":
                    Trace("M4832-13: Location := " + Location);
                    break;
            }

            if (validateinput)
            {
                ValidateInput();
            }
        }

        /// <summary>
        /// Steps back instead of closing where it can: OpenURI reached through the open-uri flow
        /// returns to flow selection, Validated returns to the state before validation, Failed
        /// returns to Editing, and everything else goes to the base cancel. Returns whether the
        /// cancel was handled.
        /// </summary>
        protected override bool OnCancel()
        {
            bool rc;
            if (State is OpenURI && Flow == "open-uri")
            {
                SetState(new FlowSelection());
                rc = true;
            }
            else if (State is Validated validated)
            {
                SetState(validated.Previous);
                rc = true;
            }
            else if (State is PublishModel.Failed)
            {
                SetState(new PublishModel.Editing());
                rc = true;
            }
            else
            {
                rc = base.OnCancel();
            }
            return rc;
        }

        /// <summary>
        /// Moves one step forward: OpenURI, Creating and Editing go to Validating with themselves
        /// as Previous, Validated goes to Publishing with the original input state, and other
        /// states go to the base.
        /// </summary>
        protected override bool OnEffectuate()
        {
            bool rc;
            if (State is OpenURI)
            {
                SetState(new Validating(State));
                rc = true;
            }
            else if (State is Creating)
            {
                SetState(new Validating(State));
                rc = true;
            }
            else
            if (State is PublishModel.Editing)
            {
                SetState(new Validating(State));
                rc = true;
            }
            else
                if (State is Validated validated)
            {
                SetState(new PublishModel.Publishing(validated.Previous));
                rc = true;
            }
            else
            {
                rc = base.OnEffectuate();
            }
            return rc;
        }

        /// <summary>
        /// A result is claimed only when its type matches the current state; anything unclaimed,
        /// including a CollectionStatus outside QueryURI, goes to the base handler.
        /// </summary>
        protected override void OnResultReceived(Object result)
        {
            var used = false;
            var chatresult = result as ChatCreateResult;
            if (chatresult != null)
            {
                var state = State as Validating;
                if (state != null)
                {
                    this.CreateResult = chatresult;

                    // Passes on the input state rather than the Validating state itself, so
                    // Previous keeps pointing at OpenURI, Creating or Editing.
                    SetState(new Validated(state.Previous));
                    used = true;
                }
                else
                if (State is PublishModel.Publishing)
                {
                    this.CreateResult = chatresult;
                    this.MountPath = CreateResult.PresentationPath;

                    SetState(new PublishModel.Completed());
                    used = true;

                }
            }
            else
            {
                var cstatus = result as CollectionStatus;
                if (cstatus != null)
                {
                    if (State is QueryURI)
                    {
                        // Only stored here; the state change waits for OnResultComplete, after the
                        // whole reply has arrived.
                        this.CollectionStatus = cstatus;

                        used = true;
                    }
                }
            }

            if (!used)
            {
                base.OnResultReceived(result);
            }
        }


        /// <summary>
        /// After a status query completes, a mounted collection takes its mount path and goes to
        /// Completed, an unmounted one goes to OpenURI, and a missing status sets Error and leaves
        /// the state at QueryURI. The base completion runs in every case.
        /// </summary>
        protected override void OnResultComplete()
        {
            if (State is QueryURI)
            {
                var status = CollectionStatus;
                if (status != null)
                {
                    if (status.IsMounted)
                    {
                        this.MountPath = status.MountPath;
                        SetState(new PublishModel.Completed());
                    }
                    else
                    {
                        SetState(new OpenURI());
                    }
                }
                else
                {
                    Error = new UIErrorInfo("M4548-06: collection-status unavailable.");
                }

            }
            base.OnResultComplete();
        }


        /// <summary>
        /// Applies the base record first, then points the template selector at the record's Kind,
        /// creating the selector if it did not exist yet.
        /// </summary>
        protected override void OnApplyExisting(PublicationProperties record)
        {
            base.OnApplyExisting(record);
            TemplateSelector.TemplateKey = record.Kind;
        }




        /// <summary>
        /// With a WorkspaceURI this asks for that workspace's manifest; without one it sends a
        /// collection-create inquiry with no path.
        /// </summary>
        protected override void SendInquiryRequest()
        {
            if (!Utility.IsEmptyString(WorkspaceURI))
            {
                SendRequest(new ChatManifestCommand
                {
                    Action = "manifest-inquiry",
                    LogicalPath = this.WorkspaceURI
                }); ;
            }
            else
            {
                SendRequest(new ChatManifestCommand
                {
                    Action = "collection-create"

                }); ;
            }
        }


        /// <summary>
        /// Builds the validate or mount command from the current inputs; Action is "mount" only in
        /// Publishing, so the same builder serves both Validating and Publishing.
        /// </summary>
        protected override Object CreatePublishCommand()
        {

            var properties = new PublicationProperties
            {
                DisplayName = DisplayName,
                Description = Description,
                AccessControl = CloneAccessControl(),
                Keywords = Keywords
            };

            var rc = new ChatCreateCommand
            {
                Action = State is PublishModel.Publishing ? "mount" : "validate",
                Properties = properties,
                LogicalPath = this.WorkspaceURI,
                CollectionTemplate = this.CollectionTemplate,
                CollectionURI = this.CollectionURI,
                RepositoryLocation = Location,
                PresentationDirectory = PresentationDirectory,
                LogicalName = LogicalName
            };
            // The create flag is set only when the intermediate state came from Creating. This is
            // why OnEffectuate passes validated.Previous on to Publishing.
            if ((State as IntermediateStateBase)?.Previous is Creating)
            {
                rc.CreateIf = true;
            }

            // A repository connection chosen in the repository selector overrides the Location set
            // above.
            if (this.RepositorySelector.Selection is RepositoryConnectionStatus selection)
            {
                rc.RepositoryLocation = selection.Location;
            }


            return rc;
        }

        /// <summary>
        /// Only the ChatConversation and SharedFolder templates count as sharing; any other key,
        /// including null, gives false.
        /// </summary>
        bool IsSharingTemplate(string templateKey)
        {
            switch (templateKey)
            {
                case "ChatConversation":
                case "SharedFolder":
                    return true;

                default:
                    return false;
            }
        }
    }
}
