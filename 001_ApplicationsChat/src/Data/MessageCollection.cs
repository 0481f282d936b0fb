/*
 * Record source of message headers; GetRecords yields Messages, while TotalCount is a separate
 * field and is not computed from the list.
 */
using System.Collections.Generic;
using QUASADEX.Commands;

namespace Applications.Chat.Data
{
    public class MessageCollection : RecordSource<MessageHeader>
    {
        public List<MessageHeader> Messages;
        public int TotalCount;

        ///////////////////////////////////////////////////////////////////////

        public override IEnumerable<object> GetRecords() => Messages;
    }
}
