/*
 * Defines the plain data shapes that chat commands and results carry: command objects for create,
 * read, manifest, status, wallet and write requests, result objects, and their nested parts.
 * Access control is built up fluently on AccessControlCollection. Its With methods create the
 * entry list on first use and append one AccessControlEntry per participant, and GetRecords
 * exposes those entries as records. ChatReadResult likewise exposes its Items through GetRecords,
 * so both can feed record-based consumers. Column and data-set descriptor attributes on the result
 * types carry per-field column settings. Most types hold only public fields and no logic.
 */
using System;
using System.Collections.Generic;

namespace Applications.Chat.Data
{
    using CS2JS.Attributes;

    /// <summary>
    /// Record source over access-control entries. WithParticipant, WithReader and WithParticipants
    /// each return the same instance, so calls chain, e.g. new
    /// AccessControlCollection().WithReader(a).WithParticipants("write", list).
    /// </summary>
    public class AccessControlCollection
       : QUASADEX.Commands.RecordSource<AccessControlEntry>
    {
        /// <summary>
        /// Stays null until the first With call; IsEmpty treats null and an empty list alike, so
        /// check IsEmpty rather than Count.
        /// </summary>
        public List<AccessControlEntry> Entries;

        public override System.Collections.Generic.IEnumerable<object> GetRecords()
        {
            // Returns the live list, or null when nothing has been added, so callers of GetRecords
            // must handle null.
            return Entries;
        }

        public bool IsEmpty()
        {
            // True both for a list that was never created and for one with zero entries.
            return Entries == null || Entries.Count == 0;
        }

        public AccessControlCollection WithParticipant(string name, string permission)
        {
            // Creates the list on first use, so a freshly built collection has no list until a
            // participant is added.
            Entries = Entries ?? new System.Collections.Generic.List<AccessControlEntry>();
            // Appends without a duplicate check: adding the same name twice yields two entries,
            // possibly with different permissions.
            Entries.Add(new AccessControlEntry(name, permission));
            return this;
        }

        public AccessControlCollection WithReader(string username)
        {
            // Shorthand that grants the literal permission "read".
            return WithParticipant(username, "read");
        }

        /// <summary>
        /// The permission comes first here but second in WithParticipant, so mind the argument
        /// order when switching between them.
        /// </summary>
        public AccessControlCollection WithParticipants(string access, System.Collections.Generic.IEnumerable<string> upnlist)
        {
            // Adds one entry per element, in sequence order. A null sequence throws before
            // anything is added, and an empty one leaves Entries as it was, still null if it was
            // null.
            foreach (var upn in upnlist)
            {
                WithParticipant(upn, access);
            }
            return this;
        }
    }

    /// <summary>
    /// One participant's grant; every constructor here leaves Actions and Status null.
    /// </summary>
    public class AccessControlEntry
    {
        public string UserName;
        public string Permission;
        public List<object> Actions;
        public string Status;

        public AccessControlEntry()
        {

        }

        /// <summary>
        /// Copies only UserName and Permission, so the copy starts with Actions and Status null
        /// whatever the source holds.
        /// </summary>
        public AccessControlEntry(AccessControlEntry entry)
        {
            UserName = entry.UserName;
            Permission = entry.Permission;
        }

        public AccessControlEntry(string username, string permission)
        {
            UserName = username;
            Permission = permission;
        }
    }

    public class ActionCommandIDList
    {
        public string SList;

    }
    public class AuthenticationProvider
    {
        public string Key;
        public string Logo;
        public string Header;
        public string Method;
        public string RedirectURI;
    }

    public class AuthenticationProviderListing
    {
        public List<AuthenticationProvider> Providers;
        public AuthenticationSettings Settings;

    }

    public class AuthenticationSettings
    {
        public string ProviderKey;
        public string KeyContainer;
        public string ProtectedPassword;
        public string RepositoryURI;
    }

    public class CertificateStatus
    {
        public string KeyIdentifier;
        public string SignatureAlgorithm;
        public int KeySize;
        public CertificateDisposition Disposition;
        public string IssuerName;
        public string SubjectName;
        public UriCollection RepositoryURIs;
    }

    public class ChangeNotificationCollection
    {
        public List<ChangeNotificationRecord> Records;
    }

    public class ChangeNotificationRecord
    {
        public string URI;
    }

    public class ChatAttachmentResult
    {
    }

    public class ChatCreateCommand
    {
        public string Action;
        public string LogicalPath;
        public string LogicalName;
        public PublicationProperties Properties;
        public string CollectionTemplate;
        public string CollectionURI;
        public string RepositoryLocation;
        public bool MakePersistent;
        public bool CreateIf;
        public string Author;
        public string PresentationDirectory;
        public string Discriminator;
        public bool UpdatePublication;

    }

    /// <summary>
    /// Result of a create; the ColumnDescriptor attributes mark the fields shown as columns, and
    /// some attach explicit names such as "uri" for CollectionURI and "repository-uri" for
    /// RepositoryLocation.
    /// </summary>
    public class ChatCreateResult
    {
        public string Action;
        [Common.ColumnDescriptor(name: "contact-view")]
        public string Author;
        public string CollectionTemplate;
        [Common.ColumnDescriptor(name: "uri")]
        public string CollectionURI;
        public string Description;
        public string DisplayName;
        [Common.ColumnDescriptor]
        public CollectionDisposition Disposition;
        [Common.ColumnDescriptor]
        public string LogicalName;
        [Common.ColumnDescriptor]
        public string PresentationPath;
        [Common.ColumnDescriptor(name: "repository-uri")]
        public string RepositoryLocation;
        [Common.ColumnDescriptor]
        public AccessControlCollection AccessControl;
    }

    public class ChatErrorInfo : QUASADEX.Commands.Errors.ErrorInfo
    {
        public ChatErrorInfo()
        {
        }

        /// <summary>
        /// Keeps only the exception's message; its type and stack are not carried into the error
        /// info.
        /// </summary>
        public ChatErrorInfo(System.Exception error)
        {
            Message = error.Message;
        }

        public ChatErrorInfo(string message)
        {
            Message = message;
        }
    }

    /// <summary>
    /// Row type for chat item listings. The ColumnDescriptor arguments carry per-column settings
    /// such as width, priority and visibility, e.g. DisplayName at 6cm with priority 100, and
    /// Description at 300px with priority 101 and hidden.
    /// </summary>
    [Common.DataSetDescriptor(null)]
    public class ChatItemData
    {
        [Common.ColumnDescriptor("chat-item-link", true, null, false, false, null, 0, null, null, "header")]
        public string Name;
        [Common.ColumnDescriptor("chat-item-author", true)]
        public string Author;
        [Common.ColumnDescriptor]
        public string Template;
        [Common.ColumnDescriptor(null, true, width: "6cm", priority: 100)]
        public string DisplayName;
        [Common.ColumnDescriptor("description-html", width: "300px", priority: 101, show: false)]
        public string Description;
        [Common.ColumnDescriptor]
        public long FileSize;
        [Common.ColumnDescriptor(null, true, "right", width: "80px")]
        public string FileSizeRID;
        [Common.ColumnDescriptor("shortdatetime", true, "right", width: "70px")]
        public string ChangeTimeRT;
        [Common.ColumnDescriptor]
        public string ChangeTimeTick;
        [Common.ColumnDescriptor("text-resource", true, null, false, false, "20px", -9, null, null, "header")]
        public string IconURI;
        [Common.ColumnDescriptor]
        public List<string> RenderingTemplates;
        [Common.ColumnDescriptor]
        public string MainContentURI;
        [Common.ColumnDescriptor("actions", true, null, false, false, "20px", -8, null, null, "header")]
        public List<object> Actions;
        [Common.ColumnDescriptor]
        public string CollectionURI;
        [Common.ColumnDescriptor]
        public string RelativePath;
    }

    public class ChatManifestCommand
    {
        public string Action;
        public string Template;
        public string LogicalPath;
        public string CollectionURI;
        public object Argument;
        public string CountryCode;
        public string Avatar;
        public AccessControlCollection AccessControl;
        public bool WantDescriptor;
    }

    public class ChatPathSegment
    {
        public string Name;
        public string URI;

    }

    public class ChatPathSegmentList
    {
        public List<ChatPathSegment> Segments;
        public string IconRID;
    }

    public class ChatReadCommand
    {
        public string Discriminator;
        public string LogicalPath;
        public QUASADEX.Commands.Database.Parameters.RecordSetPaginationParameters Pagination;
        public QUASADEX.Commands.Database.Parameters.RecordSetFilteringParameters Filtering;
        public string Format;
        public string RenderingTemplate;
        public string ResultRequested;
        public bool CreateIf;
        public string PublicationIdentifier;
        /// <summary>
        /// Creates the filtering parameters on first use and adds one filter per call, returning
        /// this so several filters chain onto one read command.
        /// </summary>
        public ChatReadCommand WithFiltering(string property, string condition)
        {
            Filtering = Filtering ?? new QUASADEX.Commands.Database.Parameters.RecordSetFilteringParameters();
            Filtering.WithFilter(property, condition);
            return this;
        }
    }

    /// <summary>
    /// GetRecords yields Items, so record consumers see only the listed items, not BaseItem or
    /// Participants.
    /// </summary>
    public class ChatReadResult
        : QUASADEX.Commands.RecordSource<ChatItemData>
    {
        public ChatItemData BaseItem;
        public string BaseURI;
        public string CollectionTemplate;
        public string CollectionURI;
        public List<ChatItemData> Items;
        public string ManifestKind;
        public string MessageIntent;
        public ChatPathSegmentList Path;
        public QUASADEX.Commands.Database.Results.RecordSetPaginationResult Pagination;
        public List<ContactReferenceCollection> Participants;
        public string PublicationIdentifier;
        public string PublicationAuthor;
        public List<DORLERIA.Publications.Data.PublicationReference> References;
        public List<ChatAttachmentResult> Attachments;

        public override System.Collections.Generic.IEnumerable<object> GetRecords()
        {
            // Null when no items were set.
            return Items;
        }
    }

    public class ChatRenderingParameters
    {
        public string URI;
    }

    public class ChatStatusCommand
    {
        public string Action;
        public string RecordType;
        public string TemplateKey;
        public string UserName;
        public string Password;
        public string Repository;
        public string ConnectAs;
        public bool SaveSettings;
        public bool EnableAdvertisement;
        public string URI;

    }

    public class ChatWalletCommand
    {
        public string Action;
        public string AccountURI;
        public string AccountLabel;
        public string BlockKey;
        public string Destination;
        public string FileName;
        public QUASADEX.Commands.Database.Parameters.RecordSetPaginationParameters Pagination;
        public string Recipient;
        public string ReferenceText;
        public string ReferenceURI;
        public string SchemeURI;
        public Applications.Chat.Data.Wallet.VoucherAmount TransactionAmount;
        public string TransferText;
        public string UserName;
        public string PublicationIdentifier;
    }

    public class ChatWriteCommand
    {

        public AccessControlCollection AccessControl;
        public string Action;
        public string Argument;
        public List<object> Attachments;
        public string CommentOnURI;
        public string Content;
        public string DisplayName;
        public string LogicalPath;
        public string Keywords;
        public string MessageDisposition;
        public string MessageIntent;
        public List<DORLERIA.Publications.Data.PublicationReference> References;

    }
}
