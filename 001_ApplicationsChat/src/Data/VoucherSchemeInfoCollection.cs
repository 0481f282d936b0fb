/*
 * Record source for voucher scheme descriptors. Unlike its sibling collections, Schemes is an
 * auto-property, and GetRecords returns it directly, or null if it is unset.
 */
using System.Collections.Generic;
using QUASADEX.Commands;


namespace Applications.Chat.Data
{
    // a collection of voucher scheme descriptors

    public class VoucherSchemeInfoCollection : RecordSource<VoucherSchemeInfo>
    {
        public List<VoucherSchemeInfo> Schemes
        {
            get;
            set;
        }
        public override IEnumerable<object> GetRecords() => Schemes;
    }
}
