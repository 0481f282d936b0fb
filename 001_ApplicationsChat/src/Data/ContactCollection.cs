using System.Collections.Generic;
using QUASADEX.Commands;

namespace Applications.Chat.Data
{
    /// <summary>
    /// Container for a collection of contact records
    /// </summary>
    public class ContactCollection : RecordSource<ContactRecord>
    {
        /// <summary>
        /// GetRecords returns this list as it is, so it yields null until Records is assigned.
        /// </summary>
        public List<ContactRecord> Records;

        ///////////////////////////////////////////////////////////////////////

        public override IEnumerable<object> GetRecords() => Records;
    }
}
