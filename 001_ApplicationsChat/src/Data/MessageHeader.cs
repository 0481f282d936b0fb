using Common;


namespace Applications.Chat.Data
{
    /// <summary>
    /// Header data for a message.
    /// </summary>
    public class MessageHeader : PublicationProperties
    {

        // Properties of the message, itself

        [ColumnDescriptor("contact-view", IsKey = true)]
        public string Sender;

        /// <summary>
        /// MessageIntent, CollectionTemplate and MessageDisposition are key columns alongside
        /// Sender. The key columns inherited from PublicationProperties also apply.
        /// </summary>
        [ColumnDescriptor(IsKey = true)]
        public string MessageIntent;                // URI for header context term

        [ColumnDescriptor]
        public string CollectionURI;                // workspace for collection content

        [ColumnDescriptor(IsKey = true)]
        public string CollectionTemplate;           // name of data template for header

        [ColumnDescriptor(IsKey = true)]
        public string MessageDisposition;           // disposition wrt communication intent

        [ColumnDescriptor]
        public string ConversationRoot;             // URI for conversation context

        // Properties for response

        [ColumnDescriptor]
        public string InResponseTo;                 // URI of "parent" of this resource

        // Properties for forwarding

        [ColumnDescriptor]
        public string ForwardedFrom;                // URI of message originator

        /// <summary>
        /// This is the only column in this record flagged Volatile; it holds the CSS class used for
        /// row tagging.
        /// </summary>
        [ColumnDescriptor(Volatile = true)]
        public string RowCssClass;                  // CSS class for row tagging
    }
}
