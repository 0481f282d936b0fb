namespace Applications.Chat.Data
{
    /// <summary>
    /// Base class for all URI reference specializations.
    /// </summary>
    public abstract class UriItem
    {
        /// <summary>
        /// The class is abstract, so only subclasses such as RepositoryUri are created, and they
        /// all share this field.
        /// </summary>
        public string URI;
    }
}
