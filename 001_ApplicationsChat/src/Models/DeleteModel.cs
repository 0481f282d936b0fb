/*
 * Deletes the item at the workspace URI through a confirm-then-write dialog. Loading sends an
 * item-only read, and a reply carrying a path moves the model to Confirmation, where effectuation
 * is enabled and leads to Writing. Writing sends the delete action. A write result then ends in
 * Final, and a missing result in either step ends in Failed.
 */
using System;
using Applications.Chat.Data;
using Applications.Chat.Models.Abstract;
using QUASADEX.UI.Models.Abstract;

namespace Applications.Chat.Models
{
    class DeleteModel: ChatDialogContentModel
    {
        public DeleteModel()
        {

            this.Header = new DORSANIA.Model.TextResourceModel("{CHAT.R.Command.Delete.Header}");
        }
        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            // CanEffectuate is recomputed on every state change and is true only in Confirmation.
            if (snew is Confirmation)
            {
                this.LeadingSection = new DORSANIA.Model.TextResourceModel("{CHAT.R.Command.Delete.Confirm}");
                this.CanEffectuate = true;
            }
            else
            {
                this.CanEffectuate = false;
            }

            if (snew is Writing)
            {
                // Clearing the loaded path on entering Writing lets OnResultComplete tell whether
                // a write result came back.
                this.Result = null;
            }
        }
        protected override void OnEnterLoading()
        {
            var request = new ChatReadCommand();
            request.ResultRequested = "item-only";
            request.LogicalPath = this.WorkspaceURI;
            this.SendRequest(request);
        }
        protected override void OnResultReceived(object result)
        {
            bool received = false;

            if (this.State is Loading)
            {
                if (result is ChatReadResult rr)
                {
                    // Result holds the read path during Loading and the write result during
                    // Writing; OnResultComplete checks only whether it is present.
                    this.Result = rr.Path;
                    received = true;
                }
            }
            else if (this.State is Writing)
            {
                if (result is ChatWriteResult wr)
                {
                    this.Result = wr;
                    received = true;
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
                if (this.Result != null)
                {
                    this.SetState(new Confirmation());
                }
                else
                {
                    this.SetState(new Failed());
                }
            }
            else if (this.State is Writing)
            {
                if (this.Result != null)
                {
                    this.SetState(new Final());
                }
                else
                {
                    this.SetState(new Failed());
                }
            }
        }
        protected override void OnEnterWriting()
        {
            var request = new ChatWriteCommand();
            request.Action = "delete";
            // The delete targets the same workspace URI that Loading read.
            request.LogicalPath = this.WorkspaceURI;
            this.SendRequest(request);
        }

        protected override bool OnEffectuate()
        {
            bool success;

            // Only Confirmation handles effectuation here; other states fall back to the base
            // class.
            if (this.State is Confirmation)
            {
                this.SetState(new Writing(this.State));
                success = true;
            }
            else
            {
                success = base.OnEffectuate();
            }

            return success;
        }
    }
}
