/*
 * Base state machine for composing a chat message or comment. It enters Editing once a control
 * attaches and moves to Sending when the user effectuates valid input. It closes its dialog on
 * reaching Final after the server's result completes. Sending builds a ChatWriteCommand from
 * content, container, comment target, keywords, access control and attachments, tagged with the
 * subclass's Action. Validation on every state entry and on Content or ContainerURI changes sets
 * CanEffectuate, which is then reported as a state change. Errors move to Failed, and effectuating
 * from there returns to Editing.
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
    internal abstract partial class ChatEditModel : InteractiveStatefulModel
    {
        protected class Editing : StateBase
        {
        }

        protected class Sending : StateBase
        {
        }

        protected class Failed : StateBase
        {
        }

        public event System.EventHandler UploadCompleted;

        public AccessControlCollection AccessControl
        {
            get;
        }

        public ObservableCollection<object> Attachments
        {
            get;
        }

        [NotifyProperty]
        public partial string CommentOnURI
        {
            get;
            set;
        }

        /// <summary>
        /// logical path to where new material should be uploaded
        /// </summary>
        [NotifyProperty]
        public partial string ContainerURI
        {
            get;
            set;
        }

        [NotifyProperty]
        public partial string Content
        {
            get;
            set;
        }

        /// <summary>
        /// A container of exactly "/" means a post. IsPosting is the exact complement, so exactly
        /// one of the two is true, and a null container counts as a conversation.
        /// </summary>
        public bool IsChatConversation
        {
            get
            {
                return "/" != ContainerURI;
            }
        }

        public bool IsFailed
        {
            get
            {
                return State is Failed;
            }
        }


        public bool IsPosting
        {
            get
            {
                return "/" == ContainerURI;
            }
        }

        [NotifyProperty]
        public partial string Keywords
        {
            get;
            set;
        }

        [NotifyProperty]
        public partial ChatWriteResult Result
        {
            get;
            private set;
        }

        abstract protected string Action
        {
            get;
        }

        public ChatEditModel()
        {
            Attachments = new ObservableCollection<object>();
            Header = new TextResourceModel("{CHAT.R.Dialog.Edit.Header}");
            Template = "working";
            // Content starts as the empty string, so ValidateEditing fails and sending stays
            // disabled until text is entered.
            Content = "";
        }

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);
            // Validate runs before the template switch so CanEffectuate fits the new state: true
            // only in Editing with valid input, or in Failed.
            Validate();
            if (snew is Editing)
            {
                SetTemplate("editing");
            }
            else if (snew is Sending)
            {
                SetTemplate("working");
                // The request goes out on entering Sending, so each transition into Sending posts
                // exactly one write.
                SendRequest(CreateWriteCommand());
            }
            else if (State is Failed)
            {
                SetTemplate("failed");
            }
            else if (State is Final)
            {
                EnterFinal();
            }
        }

        private void EnterFinal()
        {
            // Closing works by routing a dialog-close command from the attached control's parent,
            // so a control must still be attached here.
            CommandManager.SendRoutedCommand(AttachedControl.Parent, new DialogCloseCommand(), null);
        }

        protected override void OnControlAttached()
        {
            base.OnControlAttached();
            if (State is Initial)
            {
                // Only the first attach, while still Initial, enters Editing; later attaches keep
                // the current state.
                SetState(new Editing());
            }
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            switch (name)
            {
                case nameof(Content):
                case nameof(ContainerURI):
                    // Re-validating on these two changes keeps CanEffectuate in step with what
                    // ValidateEditing checks.
                    Validate();
                    break;
                case nameof(CanEffectuate):
                    Trace("CanEffectuate := " + CanEffectuate);
                    TriggerStateChanged();
                    break;
                case nameof(CommentOnURI):
                    Trace("CommentOnURI := " + CommentOnURI);
                    break;
            }
        }

        protected override bool OnEffectuate()
        {
            // Returns whether the request was acted on. In Editing with valid input it starts
            // sending; in Failed it returns to editing with Content untouched. Anything else, such
            // as Sending, is ignored and reports false.
            bool handled = false;
            if (CanEffectuate && State is Editing)
            {
                SetState(new Sending());
                handled = true;
            }
            else if (State is Failed)
            {
                SetState(new Editing());
                handled = true;
            }
            return handled;
        }

        protected override void OnErrorReceived()
        {
            base.OnErrorReceived();
            SetState(new Failed());
        }

        protected override void OnResultReceived(object result)
        {
            // A write result is stored in Result and not passed on; any other result goes to the
            // base handler.
            var r = result as ChatWriteResult;
            if (r != null)
            {
                Result = r;
            }
            else
            {
                base.OnResultReceived(result);
            }
        }

        protected override void OnResultComplete()
        {
            base.OnResultComplete();
            // Only a completion while Sending finishes the dialog; completions in other states
            // change nothing.
            if (State is Sending)
            {
                SetState(new Final());
            }
        }

        public bool OnPasteFiles(FileList files, string embeddingmode = null)
        {
            // Each paste gets its own upload model, whose completion is re-raised through
            // UploadCompleted with that model as sender; the return value is whatever Start
            // reports.
            var m = new FileUploadModel();
            m.OnCompleted += OnUploadCompleted;
            m.EmbeddingMode = embeddingmode;
            m.Files = files;
            return m.Start();
        }

        virtual protected ChatWriteCommand CreateWriteCommand()
        {
            var r = new ChatWriteCommand();
            r.AccessControl = AccessControl;
            r.Action = Action;
            r.CommentOnURI = CommentOnURI;
            // Empty content is sent as null rather than as an empty string.
            r.Content = Utility.IsEmptyString(Content) ? null : Content;
            r.Keywords = Keywords;
            r.LogicalPath = ContainerURI;
            // Attachments stays null on the command when none are present and is created with the
            // first one.
            foreach (var att in Attachments)
            {
                r.Attachments = r.Attachments ?? new System.Collections.Generic.List<object>();
                r.Attachments.Add(att);
            }
            return r;
        }

        private void SetTemplate(string template)
        {
            if (Template != template)
            {
                Template = template;
            }
        }

        virtual protected void Validate()
        {
            bool valid;
            if (State is Editing)
            {
                valid = ValidateEditing();
            }
            else if (State is Failed)
            {
                valid = true;
            }
            else
            {
                valid = false;
            }
            // CanEffectuate is written only when it differs, so its handler, which raises a state
            // change, does not fire on every validation.
            if (CanEffectuate != valid)
            {
                Trace("M4603-07: @Validate => " + valid);
                CanEffectuate = valid;
            }
        }

        /// <summary>
        /// Content and ContainerURI are always validated
        /// </summary>
        virtual protected bool ValidateEditing()
        {
            // Both must be non-empty, e.g. content "hi" with container "/" is valid, while an
            // empty container blocks sending even with text.
            return !Utility.IsEmptyString(Content) && !Utility.IsEmptyString(ContainerURI);
        }

        void OnUploadCompleted(object sender, System.EventArgs e)
        {
            var model = sender as FileUploadModel;
            if (model != null)
            {
                if (UploadCompleted != null)
                {
                    UploadCompleted.Invoke(model, e);
                }
            }
        }
    }
}
