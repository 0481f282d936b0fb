/*
 * Base for dialog content that acts on an account, adding notifying Info, AccountURI and
 * VoucherKind properties to the chat dialog state machine; only subclasses can set Info and
 * VoucherKind.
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
using DORSANIA.Model;
using Applications.Chat.Controls;
using DORSANIA.Commands;
using Applications.Chat.Commands;
using Applications.Chat.Controls.Abstract;
using Applications.Chat.Data;

namespace Applications.Chat.Models.Abstract
{
    using Applications.Chat.Data.Wallet;

    internal abstract partial class AccountActionModel : ChatDialogContentModel
    {
        [NotifyProperty]
        public partial AccountInfo Info
        {
            get;
            protected set;
        }

        [NotifyProperty]
        public partial string AccountURI
        {
            get;
            set;
        }
       
        [NotifyProperty]
        public partial string VoucherKind
        {
            get;
            protected set;
        }



        public AccountActionModel()
        {

        }

        /// <summary>
        /// Passes every result to the base handling unchanged.
        /// </summary>
        protected override void OnResultReceived(object result)
        {
            base.OnResultReceived(result);
        }
    }
}
