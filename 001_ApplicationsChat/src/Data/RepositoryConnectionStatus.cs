/*
 * Status row for one repository the user can reach. It holds the location, the owner, whether the
 * repository is connected and as whom, any error, and its active and asserted quotas. Every field
 * has a ColumnDescriptor. Location, Owner, IsConnected, both quotas and ConnectedAs are key
 * columns, and both quotas are right-aligned.
 */
using QUASADEX.Commands.Errors;
using Common;

namespace Applications.Chat.Data
{
    /// <summary>
    /// Controls the creation, initialization and disposal of secured repository sessions
    /// </summary>
    public class RepositoryConnectionStatus
    {
        [ColumnDescriptor("repository-uri", IsKey = true, ColumnWidth = "6cm")]public string Location;
        [ColumnDescriptor] public string DisplayName;
        [ColumnDescriptor("contact-view", IsKey = true)] public string Owner;
        [ColumnDescriptor] public string LogoURI;
        [ColumnDescriptor] public string SessionIdentifier;
        [ColumnDescriptor("connection-status", IsKey = true, ColumnWidth = "24px", Format = "")]public bool IsConnected;
        [ColumnDescriptor] public ErrorInfo Error;
        [ColumnDescriptor] public string Implementation;
        [ColumnDescriptor] public string StorageKey;
        [ColumnDescriptor(IsKey =true, Classes ="right")]public long ActiveQuota;
        [ColumnDescriptor(IsKey =true, Classes ="right")]public long AssertedQuota;
        [ColumnDescriptor("contact-view", IsKey = true)]public string ConnectedAs;
    }
}
