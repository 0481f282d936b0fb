/*
 * Dialog content built on the Loading, Confirmation, Writing and Final states of its base. Both
 * the status read in Loading and the unmount command in Writing are expected to return a
 * CollectionStatus, and OnResultComplete uses whether Status is set to choose the next state,
 * failing when it is missing.
 */
using System;
using Applications.Chat.Data;
using CS2JS.JavaScript;
using CS2JS.Attributes;
using QUASADEX.UI.Models.Abstract;
using Applications.Chat.Models.Abstract;

namespace Applications.Chat.Models
{
    /// <summary>
    /// Asks for the status of the collection at URI when loading, shows it for confirmation, then
    /// unmounts it.
    /// </summary>
    partial class CollectionUnMountModel
        : ChatDialogContentModel
    {
        [NotifyProperty]
        public partial String URI { get; set; }

        [NotifyProperty]
        public partial CollectionStatus Status { get; private set; }

        public CollectionUnMountModel()
        {
            Header = new DORSANIA.Model.TextResourceModel("{CHAT.R.CollectionUnMount.Header}");
        }

        protected override void OnEnterLoading()
        {
            SendRequest(new ChatReadCommand { LogicalPath = URI, ResultRequested = "collection-status" });
        }

        protected override void OnEnterWriting()
        {
            // Cleared so OnResultComplete can tell whether the unmount returned a status.
            Status = null;
            SendRequest(new ChatCreateCommand { Action = "unmount", LogicalPath = URI });
        }

        /// <summary>
        /// A CollectionStatus reply becomes both Status and the displayed Result; any other reply
        /// goes to the base handler.
        /// </summary>
        protected override void OnResultReceived(object result)
        {
            if (result is CollectionStatus status)
            {
                Status = status;
                Result = new RecordViewModel(status);
            }
            else
                base.OnResultReceived(result);
        }

        /// <summary>
        /// Runs the base completion first. In Loading a received status shows the confirmation text
        /// and enables Effectuate; in Writing it ends in Final; in either state a missing status
        /// sets an error and enters Failed.
        /// </summary>
        protected override void OnResultComplete()
        {
            base.OnResultComplete();

            if (State is Loading || State is Writing)
            {
                if (Status == null)
                {
                    Error = new ChatErrorInfo("M4549-02: collection-status was not received.");
                    SetState(new Failed());
                }
                else if (State is Loading)
                {
                    LeadingSection = new DORSANIA.Model.TextResourceModel("{CHAT.R.CollectionUnMount.Confirmation}");
                    CanEffectuate = true;
                    SetState(new Confirmation());
                }
                else
                    SetState(new Final());
            }
        }

        /// <summary>
        /// Effectuate in Confirmation starts the unmount, passing Confirmation to the Writing state
        /// as its predecessor; other states use the base behavior.
        /// </summary>
        protected override bool OnEffectuate()
        {
            if (State is Confirmation)
            {
                SetState(new Writing(State));
                return true;
            }
            return base.OnEffectuate();
        }

    }
}
