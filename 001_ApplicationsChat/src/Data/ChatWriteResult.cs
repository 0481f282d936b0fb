namespace Applications.Chat.Data
{
    // result of writing a publishable item to the chat Inventory

    public class ChatWriteResult
    {
        /// <summary>
        /// All three fields stay null until whatever produces the write result assigns them.
        /// </summary>
        public string Destination;              // inventory hierarchy for publication
        public string PublicationIdentifier;    // workspace and subject URI pair
        public string NameGenerated;            // true if chat generated name

    }
}
