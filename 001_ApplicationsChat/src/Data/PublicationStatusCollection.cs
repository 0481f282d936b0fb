/*
 * Record source over publication status entries; GetRecords returns the Publications list, which
 * is null until set.
 */
using QUASADEX.Commands;
using System.Collections.Generic;

namespace Applications.Chat.Data
{
    public class PublicationStatusCollection : RecordSource<PublicationStatus>
    {
        public List<PublicationStatus> Publications;
        public override IEnumerable<object> GetRecords() => Publications;
    }
}
