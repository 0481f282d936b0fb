using QUASADEX.Commands;
using System.Collections.Generic;

namespace Applications.Chat.Data.Wallet
{
    /// <summary>
    /// Container for a collection of voucher units.
    /// </summary>
    public class VoucherUnitCollection : RecordSource<VoucherUnitDescriptor>
    {
        /// <summary>
        /// Kinds starts null, so GetRecords returns null until the list is assigned.
        /// </summary>
        public List<VoucherUnitDescriptor> Kinds;

        ///////////////////////////////////////////////////////////////////////

        public override IEnumerable<object> GetRecords() => Kinds;
    }
}
