/*
 * Lists repository connection statuses, with rows typed as RepositoryConnectionStatus, by sending
 * a "repository-listing" ChatStatusCommand as the read request. When a result is a
 * RepositoryCollection, its Actions are translated into the model's Actions before the base
 * listing processes the result.
 */
using System;

using DORSANIA;
using QUASADEX.UI.Models.Abstract;

using Applications.Chat.Data;
using Applications.Chat.Commands;

using DORSANIA.Model;

namespace Applications.Chat.Models
{
    internal class RepositoryListingModel : Abstract.ChatListingModel
    {
        protected bool AutoRefresh  { get; set; }

        protected override Type RecordType { get => typeof(RepositoryConnectionStatus); }

        #region constructors

        public RepositoryListingModel()
        {
            Header = new TextResourceModel("{CHAT.R.Command.RepositoryListing.Header}");
        }

        #endregion

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);

            // With AutoRefresh on, each entry into Idle schedules Refresh after 5000 ms. The
            // listing therefore keeps repeating as long as it returns to Idle.
            if (AutoRefresh && snew is Idle)
                CS2JS.JavaScript.RTE.window.setTimeout(() => Refresh(), 5000);
        }

        protected override object CreateReadRequest()
        {
            ChatStatusCommand result;

            result = new ChatStatusCommand();
            result.Action = "repository-listing";

            return result;
        }

        protected override void OnResultReceived(object result)
        {
            RepositoryCollection collection;

            // Actions are taken before the base call, and the whole result still reaches the base
            // handler.
            if ((collection = result as RepositoryCollection) != null)
                Actions = ActionCommandManager.Translate(collection.Actions);

            base.OnResultReceived(result);
        }
    }
}
