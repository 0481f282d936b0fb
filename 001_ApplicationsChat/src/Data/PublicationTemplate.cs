namespace Applications.Chat.Data
{
    // default configuration for a publication

    public class PublicationTemplate
    {
        /// <summary>
        /// Access control that a publication of this type starts with.
        /// </summary>
        public AccessControlCollection DefaultAccessControl;
        public string PublicationType;
        public string Header;
    }
}
