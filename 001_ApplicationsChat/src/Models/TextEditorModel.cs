/*
 * Drives a text editor view through Initial, Loading, Reading, Editing and Saving states.
 * Assigning URI while Initial starts Loading, which fetches the content as HTML. The reply fills
 * Content and moves the model to Reading. The first later change to Content switches to Editing
 * and enables saving, and Save then sends a write command. When the write completes the model
 * returns to Loading, so the saved text is read back. Template shows "working" during the two busy
 * states and is cleared in the others.
 */
using Applications.Chat.Data;
using QUASADEX.UI;
using QUASADEX.UI.IO;
using QUASADEX.UI.Models.Abstract;
using CS2JS.Attributes;
using System;

namespace Applications.Chat.Models
{
    partial class TextEditorModel : InteractiveStatefulModel
    {

        /// <summary>
        /// Starts in the working template, so the view shows progress until the first read reaches
        /// Reading.
        /// </summary>
        public TextEditorModel()
        {
            Template = "working";
        }

        [NotifyProperty]
        public partial bool CanSave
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
        /// LogicalPath URI of the content 
        /// </summary>
        [NotifyProperty]
        public partial string URI
        {
            get;
            set;
        }

        public ChatWriteResult Result
        {
            get;
            private set;
        }

        /// <summary>
        /// Returns true only when a save was started, which happens only from Editing. From any
        /// other state, including a save already in progress, it does nothing and returns false.
        /// </summary>
        public bool Save()
        {
            if (State is Editing)
            {
                SetState(new Saving());
                return true;
            }
            return false;
        }

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            if (snew is Loading)
            {
                SetTemplate("working");
                SendContentRequest();
                return;
            }


            if (snew is Reading)
            {
                // Clears the previous write result. Reading is entered after every completed read,
                // including the reload that follows a save.
                this.Result = null;
                CanSave = false;
                SetTemplate(null);
                return;
            }

            if (snew is Editing)
            {
                SetTemplate(null);
                CanSave = true;
                return;
            }

            if (snew is Saving)
            {
                SetTemplate("working");
                SendWriteRequest();
            }
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);
            // Only a URI assigned while the model is Initial starts a load. URI changes made in
            // any other state do not start a new load.
            if (name == nameof(URI))
            {
                if (State is Initial)
                {
                    SetState(new Loading());
                }
            }

            if (name == nameof(Content))
            {
                Trace("Content := " + Content);
                // OnContentReceive also assigns Content, but it does so while Loading, so that
                // assignment does not count as an edit. Only changes made in Reading move the
                // model to Editing.
                if (State is Reading)
                {
                    SetState(new Editing());
                }
            }
        }



        private void SetTemplate(string template)
        {
            // Skips the assignment and the trace when the template is unchanged.
            if (Template != template)
            {
                Trace("@SetTemplate " + template + " ...");
                Template = template;
            }
        }

        private void SendContentRequest()
        {
            ChatReadCommand cmd = new ChatReadCommand();
            cmd.LogicalPath = URI;
            cmd.Format = "HTML";

            // The HTML reply is delivered to OnContentReceive, the callback passed here.
            new HtmlCall(this.GetConnector()).InvokeBare(cmd, OnContentReceive);
        }


        private void SendWriteRequest()
        {
            ChatWriteCommand cmd = new ChatWriteCommand();

            cmd.LogicalPath = URI;
            cmd.Content = Content;

            base.SendRequest(cmd);
        }

        private void OnContentReceive(string htmltext)
        {
            // Replies that arrive after the model has left Loading are dropped.
            if (State is Loading)
            {
                Content = htmltext;
                SetState(new Reading());
            }

        }


        /// <summary>
        /// Handles the write result while saving
        /// </summary>
        /// <param name="result"></param>
        protected override void OnResultReceived(Object result)
        {
            ChatWriteResult writeResult = result as ChatWriteResult;

            // Only a ChatWriteResult received while Saving is kept; every other result goes to the
            // base handling.
            if ((writeResult != null) && (State is Saving))
            {
                this.Result = writeResult;
                return;
            }

            base.OnResultReceived(result);

        }



        protected override void OnResultComplete()
        {
            base.OnResultComplete();

            // After a save completes, the model reloads. That path passes through Reading, which
            // clears Result again.
            if (State is Saving)
            {
                SetState(new Loading());
            }
        }

        /// <summary>
        /// All stuff about Loading and reacting on loaded source
        /// </summary>
        sealed class Loading : StateBase, IWorking { }


        /// <summary>
        /// Content state - content is loaded 
        /// </summary>
        sealed class Reading : StateBase
        {
        }


        /// <summary>
        /// Content being edited
        /// </summary>
        sealed class Editing : StateBase
        {
        }

        /// <summary>
        /// Content being saved
        /// </summary>
        sealed class Saving : StateBase, IWorking { }
    }
}
