namespace Applications.Chat.Data
{
    /// <summary>
    /// Representation for a message attachment.
    /// </summary>
    public class MessageAttachment
    {
        public string FileName;     // user-readable description of the attachment
        /// <summary>
        /// Content is a string, so a binary payload needs a text encoding before it is stored here.
        /// </summary>
        public string Content;      // text representation of the payload
    }
}
