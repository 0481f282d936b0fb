using QUASADEX.Commands;
using System.Collections.Generic;

namespace Applications.Chat.Data.Wallet
{
    /// <summary>
    /// Container for a collection of AccountInfo objects.
    /// </summary>
    public class AccountInfoCollection : RecordSource<AccountInfo>
    {
        /// <summary>
        /// Infos starts null, and GetRecords returns it as it is, so callers see null until it is
        /// set.
        /// </summary>
        public List<AccountInfo> Infos;

        ///////////////////////////////////////////////////////////////////////

        public override IEnumerable<object> GetRecords() => Infos;
    }
}
