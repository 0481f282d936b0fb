/*
 * Offers a selection of voucher kinds keyed by VoucherKind. The kinds are listed from the server
 * for the scheme given in SchemeURI.
 */
using Applications.Chat.Data;
using Applications.Chat.Data.Wallet;
using QUASADEX.UI.Models.Abstract;
using CS2JS.Attributes;
using System;

namespace Applications.Chat.Models
{
    internal partial class VoucherKindSelectionModel : SelectionModel
    {
        public override string KeyPropertyName => nameof(VoucherKind);

        [NotifyProperty]
        public partial String VoucherKind
        {
            get;
            set;
        }


        /// <summary>
        /// A key counts as specified whenever VoucherKind is non-null, even when it is empty.
        /// </summary>
        protected override bool IsKeySpecified => VoucherKind != null;

        [NotifyProperty]
        public partial String SchemeURI
        {
            get;
            set;
        }

        protected override Object CreateReadRequest(Boolean lookup)
        {
            ChatWalletCommand cmd = new ChatWalletCommand();

            cmd.Action = "voucher-kind-listing";
            // The lookup flag is ignored, so lookups and plain listings send the same
            // scheme-scoped command.
            cmd.SchemeURI = SchemeURI;

            return cmd;
        }
    }
}
