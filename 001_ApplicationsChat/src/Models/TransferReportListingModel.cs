/*
 * Lists wallet transfer reports taken from an IRecordSource instead of from a server request.
 * Assigning Source triggers Refresh. CreateReadRequest then hands the source to SetItems and
 * returns null, so no read command is built.
 */
using Applications.Chat.Data;
using Applications.Chat.Data.Wallet;
using Applications.Chat.Models.Abstract;
using QUASADEX.Interfaces;
using QUASADEX.UI;
using QUASADEX.UI.Models.Abstract;
using CS2JS.Attributes;
using System;

namespace Applications.Chat.Models
{
    internal partial class TransferReportListingModel : ChatListingModel
    {
        public TransferReportListingModel()
        {
            Verbose = true;
        }

        [NotifyProperty]
        public partial IRecordSource Source
        {
            get;
            set;
        }

        protected override Type RecordType => typeof(WalletTransferReport);

        protected override Object CreateReadRequest()
        {
            SetItems(Source);
            return null;
        }

        protected override void OnPropertyChanged(String name)
        {
            base.OnPropertyChanged(name);

            // Each new Source replaces the listing through a refresh.
            if (name == nameof(Source))
            {
                Refresh();
                return;
            }
        }
    }
}
