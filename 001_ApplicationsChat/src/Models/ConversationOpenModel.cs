/*
 * Runs the dialog that opens a chat conversation: the user picks a discriminator, the model reads
 * the collection status, then validates and mounts the conversation with ChatCreateCommand calls.
 * With EnableDiscriminator set, the dialog starts in Selection, and effectuating moves it to
 * Loading, which sends a collection-status read. When that read completes, an already mounted
 * collection goes straight to Completed; otherwise the model enters Editing or, without
 * EnableEditing, a Writing state that sends the validate action. A validate reply leads to
 * Confirmation, where effectuating sends the mount action, and the mount reply leads to Completed.
 */
using System;
using Applications.Chat.Data;
using Applications.Chat.Models.Abstract;
using QUASADEX.UI.Models.Abstract;
using CS2JS.Attributes;
using CS2JS.JavaScript;
using DORSANIA.Model;

namespace Applications.Chat.Models
{
    partial class ConversationOpenModel: ChatDialogContentModel
    {
        /// <summary>
        /// Status from the last collection-status read; it is cleared on each Loading entry and
        /// read by every create request.
        /// </summary>
        [NotifyProperty]
        public partial CollectionStatus Status { get; private set; }
        /// <summary>
        /// MountResult is set by a reply to the mount action and ValidateResult by a reply to the
        /// validate action; which one is set depends on the state that preceded Writing.
        /// </summary>
        [NotifyProperty]
        public partial ChatCreateResult MountResult { get; private set; }
        [NotifyProperty]
        public partial ChatCreateResult ValidateResult { get; private set; }

        public bool EnableConfirmation { get; set; }
        public bool EnableDiscriminator { get; set; }
        public bool EnableEditing { get; set; }

        [NotifyProperty]
        public partial string Discriminator { get; set; }
        [NotifyProperty]
        public partial string MountPath { get; set; }

        class Selection: StateBase
        {
        }

        public ConversationOpenModel()
        {
            this.EnableDiscriminator = true;

            this.Header = new DORSANIA.Model.TextResourceModel("{CHAT.R.ConversationOpen.Header}");
            // The discriminator starts as a single dot, so ValidateInput accepts it until the user
            // clears it.
            this.Discriminator = ".";
        }
        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            switch (this.State)
            {
                case Selection selection:
                    this.Template = "selection";
                    // Entering Selection decides CanEffectuate from the current discriminator at
                    // once, without waiting for a change.
                    this.ValidateInput();
                    break;

                case Editing editing:
                    this.LeadingSection = new TextResourceModel("{CHAT.R.ConversationOpen.Editing}");
                    break;

                case Confirmation confirmation:
                    this.LeadingSection = new TextResourceModel("{CHAT.R.ConversationOpen.Confirmation}");
                    break;

                case Completed completed:
                    this.LeadingSection = new TextResourceModel("{CHAT.R.ConversationOpen.Completed}");
                    break;

                // Any other state, Loading and Writing included, clears the leading section.
                default:
                    this.LeadingSection = null;
                    break;
            }
        }
        /// <summary>
        /// With the discriminator enabled, the user first chooses it in Selection; only without it
        /// does the base OnControlAttached run.
        /// </summary>
        protected override void OnControlAttached()
        {
            if (this.EnableDiscriminator)
            {
                this.SetState(new Selection());
                return;
            }

            base.OnControlAttached();
        }
        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
                case nameof(this.Discriminator):
                    this.ValidateInput();
                    break;
            }
        }
        protected override void OnEnterLoading()
        {
            // Clearing Status first lets OnResultComplete detect a reply that carried no
            // CollectionStatus.
            this.Status = null;
            this.SendRequest(new ChatReadCommand()
            {
                ResultRequested = "collection-status",
                Discriminator = this.Discriminator,
                LogicalPath = this.WorkspaceURI
            });
        }
        
        protected override void OnEnterWriting()
        {
            var writing = this.State as Writing;
            // Outside a Writing state the action stays validate; a Writing entered from
            // Confirmation sends mount, and one entered from anything else sends validate.
            var action = "validate";

            if (writing != null)
            {
                var previous = writing.Previous;

                this.Trace($"M4546-01: enter writing from [{previous}] ...");

                action = previous is Confirmation ? "mount" : "validate";
            }

            // The access control from a previous validate reply wins over the one in the
            // collection status, so the mount request repeats what validation returned.
            var acl = this.ValidateResult?.AccessControl ?? this.Status?.ACL;

            var pprops = new PublicationProperties();
            pprops.AccessControl = acl;

            // Path, collection and discriminator come from Status, so a completed Loading read
            // must come first.
            var request = new ChatCreateCommand()
            {
                LogicalPath = this.Status.MountPath,
                CollectionURI = this.Status.CollectionURI,
                CollectionTemplate = "ChatConversation",
                Discriminator = this.Status.Discriminator,
                Properties = pprops,
                Action = action
            };

            this.Trace($"send CHAT command CREATE action {request.Action}:\n{Utility.ToJSON(request)}");

            this.SendRequest(request);
        }

        protected override void OnResultReceived(object result)
        {
            bool received = false;

            // Replies are matched to the state: a CollectionStatus counts only in Loading and a
            // ChatCreateResult only in Writing; the rest goes to the base class.
            if (this.State is Loading)
            {
                switch (result)
                {
                    case CollectionStatus status:
                        this.Status = status;
                        this.Details = new RecordViewModel(this.Status);
                        received = true;
                        break;
                }
            }
            else if (this.State is Writing writing)
            {
                this.Trace($"received chat result in [{this.State}] ...");

                switch (result)
                {
                    case ChatCreateResult cr:
                        // A Writing entered from Editing sent validate; otherwise it sent mount,
                        // whose presentation path becomes MountPath.
                        if (writing.Previous is Editing)
                        {
                            this.ValidateResult = cr;
                        }
                        else
                        {
                            this.MountResult = cr;
                            this.MountPath = this.MountResult.PresentationPath;
                        }

                        this.Result = new RecordViewModel(cr);
                        received = true;
                        break;
                }
            }

            if (!received)
            {
                base.OnResultReceived(result);
            }
        }
        protected override void OnResultComplete()
        {
            base.OnResultComplete();

            if (this.State is Loading)
            {
                // No status after the read means the reply was missing or of another type, and the
                // dialog fails.
                if (this.Status != null)
                {
                    if (this.Status.IsMounted)
                    {
                        this.MountPath = this.Status.MountPath;
                        this.SetState(new Completed());
                    }
                    else
                    {
                        if (this.EnableEditing)
                        {
                            this.SetState(new Editing());
                        }
                        else
                        {
                            // Without editing, the model acts as if an edit had been confirmed:
                            // Writing with Editing as its previous state sends validate
                            // immediately.
                            this.SetState(new Writing(new Editing()));
                        }
                    }
                }
                else
                {
                    this.Error = new ChatErrorInfo("M4498-15: result was not received.");
                    this.SetState(new Failed());
                }
            }
            else if (this.State is Writing)
            {
                // MountResult is checked first because a mount follows Confirmation, which is
                // reached only once ValidateResult is already set.
                if (this.MountResult != null)
                {
                    this.SetState(new Completed());
                }
                else if (this.ValidateResult != null)
                {
                    this.SetState(new Confirmation());
                }
                else
                {
                    this.Error = new ChatErrorInfo("M4499-03: result was not received.");
                    this.SetState(new Failed());
                }
            }
        }

        protected override bool OnEffectuate()
        {
            bool success;

            switch (this.State)
            {
                case Selection selection:
                    this.SetState(new Loading());
                    success = true;
                    break;

                case Editing editing:
                    this.SetState(new Writing(this.State));
                    success = true;
                    break;

                case Confirmation confirmation:
                    // Effectuating again after a mount finishes the dialog instead of mounting a
                    // second time.
                    if (this.MountResult == null)
                    {
                        this.SetState(new Writing(this.State));
                    }
                    else
                    {
                        this.SetState(new Final());
                    }
                    success = true;
                    break;

                default:
                    success = base.OnEffectuate();
                    break;
            }

            return success;
        }

        private void ValidateInput()
        {
            // Effectuation is allowed only with a non-empty discriminator; this is re-evaluated on
            // each Discriminator change and on entering Selection.
            this.CanEffectuate = 
                !Utility.IsEmptyString(this.Discriminator)
            ;
        }
    }
}
