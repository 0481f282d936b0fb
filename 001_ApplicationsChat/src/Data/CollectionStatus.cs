/*
 * Flat record of a collection's state, keyed by CollectionURI for column-based views; it carries
 * the collection's ACL, its mount state and path, and whether it has unread items.
 */
using Common;


namespace Applications.Chat.Data
{
    // collection details

    public class CollectionStatus
    {
        [ColumnDescriptor("uri", IsKey = true)]
        public string CollectionURI;
        public AccessControlCollection ACL;
        public string Description;
        public string Discriminator;
        public string DisplayName;
        public bool HasUnreadItems;
        public bool IsMounted;
        public string Kind;
        public string ManifestKind;
        public CollectionMountState State;
        public string MountPath;
    }

}
