/*
 * Snapshot of the session: the active user, the security setup, and whether the inventory is
 * available or can be mounted. Only the UPN, the security fields and the two repository URIs are
 * declared as columns, and both URIs are keys.
 */
using Common;


namespace Applications.Chat.Data
{
    // result of SessionStatus request

    public class SessionStatusResult
    {
        [ColumnDescriptor("contact-view", IsKey = true)] public string ActiveUPN;
        public string DisplayName;
        [ColumnDescriptor] public string SecurityImplementation;
        public bool IsInventoryAvailable;
        public bool CanInventoryBeMounted;
        [ColumnDescriptor] public string SecurityDirectory;
        public string ContactURI;

        [ColumnDescriptor("repository-uri", IsKey = true)]
        public string HomeRepositoryURI;

        [ColumnDescriptor("repository-uri", IsKey = true)]
        public string DefaultRepositoryURI;
    }
}
