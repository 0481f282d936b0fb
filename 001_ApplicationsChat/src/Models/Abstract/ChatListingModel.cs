/*
 * Base listing model for chat records. On initialization it enters Loading, which asks the server
 * for a descriptor of the record type named by RecordType. Action menu lists that come back are
 * translated into commands before the base listing handles them; other results pass through
 * unchanged.
 */
using CS2JS.JavaScript;
using QUASADEX.UI.Models;
using CS2JS.JavaScript.Browser;
using CS2JS.JavaScript.HTML;
using CS2JS.Attributes;
using CS2JS.DotNet;
using DORSANIA;
using DORSANIA.Controls;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.Commands.Workspace;
using QUASADEX.Commands.Database.Results;
using QUASADEX.Commands.Errors;
using DORSANIA.Commands;
using DORSANIA.Model;
using Applications.Chat.Controls;
using Applications.Chat.Data;

namespace Applications.Chat.Models.Abstract
{
    internal abstract class ChatListingModel : ListingModel
    {
        /// <summary>
        /// Subclasses override this; its full name becomes the descriptor request's record type, so
        /// it must be non-null by the time Loading is entered.
        /// </summary>
        virtual protected System.Type RecordType
        {
            get;
        }

        public sealed override string ResourcePrefix
        {
            get
            {
                return "CHAT.R.Column";
            }
        }

        public ChatListingModel()
        {
        }

        virtual public string GetItemURI(object usercontext)
        {
            return null;
        }

        protected override void OnInitialize()
        {
            // Starts loading only from the initial state, so a repeated initialization does not
            // resend the descriptor request.
            if (State is Initial)
            {
                SetState(new Loading());
            }
        }

        protected override void EnterState(StateBase snew)
        {
            base.EnterState(snew);
            if (snew is Loading)
            {
                SendRequest(
                    new ChatStatusCommand
                    {
                        Action = "descriptor",
                        RecordType = RecordType.FullName
                    }
                );
            }
        }

        protected override void OnResultReceived(object result)
        {
            var list = result as ActionMenuCommandList;
            if (list != null)
            {
                result = ActionCommandManager.Translate(list);
            }
            base.OnResultReceived(result);
        }
    }
}
