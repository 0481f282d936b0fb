using QUASADEX.Commands;
using System.Collections.Generic;

namespace Applications.Chat.Data.Wallet
{
    /// <summary>
    /// Container for a collection of wallet reports.
    /// </summary>
    public class WalletReportCollection : RecordSource<WalletTransferReport>
    {
        /// <summary>
        /// Reports stays null until assigned; TransferStatus.Forwards holds this collection.
        /// </summary>
        public List<WalletTransferReport> Reports;
        public override IEnumerable<object> GetRecords() => Reports;
    }
}
