using System.Collections.Generic;
using Common;


namespace Applications.Chat.Data
{
    // returns a container of log message objects

    public class UILogMessageCollection
    {
        /// <summary>
        /// Unlike the other collections here, this class does not derive from RecordSource.
        /// </summary>
        public List<UILogMessage> Messages;

    }
}
