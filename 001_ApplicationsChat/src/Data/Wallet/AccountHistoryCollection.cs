using QUASADEX.Commands;
using System.Collections.Generic;

namespace Applications.Chat.Data.Wallet
{
    /// <summary>
    /// Container for a collection of reports of transfer operations
    /// on a voucher account.
    /// </summary>
    public class AccountHistoryCollection : RecordSource<AccountHistoryRecord>
    {
        /// <summary>
        /// Info is the account itself and Records its history. TotalCount is set independently of
        /// Records.Count.
        /// </summary>
        public AccountInfo Info;
        public List<AccountHistoryRecord> Records;
        public int TotalCount;

        public override IEnumerable<object> GetRecords() => Records;
    }
}
