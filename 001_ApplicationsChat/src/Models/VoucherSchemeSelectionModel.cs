/*
 * Offers a selection of voucher schemes keyed by SchemeURI and reads them with a scheme-listing
 * wallet command. The selection is enabled from construction.
 */
using Applications.Chat.Data;
using Applications.Chat.Data.Wallet;
using QUASADEX.UI.Models.Abstract;
using CS2JS.Attributes;
using CS2JS.JavaScript;
using DORSANIA.Model;
using System;

namespace Applications.Chat.Models
{
    internal partial class VoucherSchemeSelectionModel : SelectionModel
    {
        public VoucherSchemeSelectionModel()
        {
            IsEnabled = true;
        }

        public override string KeyPropertyName => nameof(SchemeURI);

        /// <summary>
        /// Logical URI of the Voucher Scheme we are selecting
        /// </summary>
        [NotifyProperty]
        public partial String SchemeURI
        {
            get;
            set;
        }


        /// <summary>
        /// Any non-null SchemeURI, even an empty one, counts as a specified key.
        /// </summary>
        protected override bool IsKeySpecified => SchemeURI != null;

        protected override Object CreateReadRequest(Boolean lookup)
        {
            ChatWalletCommand cmd = new ChatWalletCommand();
            // Only a lookup passes the current SchemeURI. A plain listing sends null, so that
            // request is not tied to the current selection.
            cmd.SchemeURI = lookup ? SchemeURI : null;
            cmd.Action = "scheme-listing";


            return cmd;
        }
    }
}
