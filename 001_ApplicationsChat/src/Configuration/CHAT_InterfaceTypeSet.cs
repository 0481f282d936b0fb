/*
 * Implements ITypeSet with one fixed list of the data, command, result and enum types that the
 * chat application exchanges. The list draws on the application's Data, URIs, Wallet and DIGID
 * namespaces, on QUASADEX database, result, parameter and error types, and on DORLERIA security
 * and publication types. The array is static, so it is built once when the class is first used and
 * is shared by every instance. The class implements only ITypeSet, not ICompositeTypeSet, so
 * everything it offers is in the one flat list.
 */
using System;
using Applications.Chat.Data;
using QUASADEX.Commands.Database;
using QUASADEX.Commands.Database.Results;
using Applications.Chat.Data.URIs;
using Applications.Chat.Data.Wallet;
using Applications.Chat.Data.Wallet.Abstract;
using Applications.Chat.Data.DIGID;
using QUASADEX.Commands.Errors;
using QUASADEX.Commands.Database.Parameters;

namespace Applications.Chat.Configuration
{
    /// <summary>
    /// The class has no access modifier, so it is internal to its assembly, while ITypeSet is
    /// public. Outside the assembly an instance can only be handled through ITypeSet.
    /// </summary>
    class CHAT_InterfaceTypeSet : Common.ITypeSet
    {
        /// <summary>
        /// Each entry is a typeof token resolved at compile time. Enums such as
        /// CertificateDisposition, ChatCommandID, AccountDisposition, DigidDisposition and
        /// CredentialSource appear beside classes. SecurityContainerResult, SecurityStatusResult
        /// and PublicationReference are written with their full DORLERIA namespaces because this
        /// file has no using directive for those namespaces. A bare name would fail to resolve
        /// unless a type of that name exists in one of the imported namespaces. New types are
        /// appended inside the braces, and the trailing comma after the last entry is allowed.
        /// </summary>
        static readonly Type[] _types = new Type[] {
            typeof ( RecordSetPaginationResult ),
            typeof ( RecordSetPaginationParameters ),
            typeof ( RecordSetFilterArgument ),
            typeof ( RecordSetFilteringParameters ),
            typeof ( RecordSetDescriptor ),
            typeof ( ChatPathSegment ),
            typeof ( ChatPathSegmentList ),
            typeof ( ChatItemData ),
            typeof ( ChatReadResult ),
            typeof ( ChatErrorInfo ),
            typeof ( ChatReadCommand ),
            typeof ( ChatRenderingParameters ),
            typeof ( ChatWriteCommand ),
            typeof ( ChatWriteResult ),
            typeof ( ChatCreateCommand ),
            typeof ( ChatCreateResult ),
            typeof ( ChatStatusCommand ),
            typeof ( PropertiesResult ),
            typeof ( CertificateDisposition ),
            typeof ( CertificateStatus ),
            typeof ( FileProperties ),
            typeof ( PublicationProperties ),
            typeof ( PublicationStatus ),
            typeof ( PublicationStatusCollection ),
            typeof ( ContactRecord ),
            typeof ( ContactCollection ),
            typeof ( ManifestResult ),
            typeof ( ManifestCollection ),
            typeof ( ChatManifestCommand ),
            typeof ( RepositoryCollection ),
            typeof ( RepositoryConnectionStatus ),
            typeof ( CollectionTemplate ),
            typeof ( CollectionTemplateCollection ),
            typeof ( CollectionProperties ),
            typeof ( SearchCommand ),
            typeof ( SearchResult ),
            typeof ( SearchResultCollection ),
            typeof ( FileUploadResult ),
            typeof ( FileUploadResultCollection ),
            typeof ( AccessControlEntry ),
            typeof ( AccessControlCollection ),
            typeof ( SessionStatusResult ),
            typeof ( SecurityStatusCollection ),
            typeof ( DORLERIA.Security.Data.SecurityContainerResult ),
            typeof ( SecurityContainerCollection ),
            typeof ( AuthenticationProvider ),
            typeof ( AuthenticationProviderListing ),
            typeof ( AuthenticationSettings ),
            typeof ( ChatCommandID ),
            typeof ( ActionCommandIDList ),
            typeof ( NotificationIndication ),
            typeof ( UILogMessage ),
            typeof ( UILogMessageCollection ),
            typeof ( UILogResult ),
            typeof ( ExceptionErrorInfo ),
            typeof ( CollectionStatus ),
            typeof ( DORLERIA.Security.Data.SecurityStatusResult ),
            typeof ( MessageHeader ),
            typeof ( MessageCollection ),
            typeof ( ContactReference ),
            typeof ( DORLERIA.Publications.Data.PublicationReference ),
            typeof ( ChangeNotificationRecord ),
            typeof ( ChangeNotificationCollection ),
            typeof ( UIStatusIndication ),
            typeof ( SecurityCommand ),
            typeof ( CredentialStatus ),
            typeof ( CredentialExportResult ),
            typeof ( ChatWalletCommand ),
            typeof ( VoucherAmount ),
            typeof ( AccountInfo ),
            typeof ( AccountInfoCollection ),
            typeof ( WalletStatusResult ),
            typeof ( VoucherSchemeInfo ),
            typeof ( VoucherSchemeInfoCollection ),
            typeof ( AccountDisposition ),
            typeof ( VoucherUnitDescriptor ),
            typeof ( VoucherUnitCollection ),
            typeof ( TransferResult ),
            typeof ( TransferStatus ),
            typeof ( AccountHistoryRecord ),
            typeof ( AccountHistoryCollection ),
            typeof ( ReceiveDecodeResult ),
            typeof ( ReceiveStatus ),
            typeof ( ReceiveResult ),
            typeof ( MessageAttachment ),
            typeof ( WalletElement ),
            typeof ( WalletCaptureResult ),
            typeof ( WalletCoinStatus ),
            typeof ( WalletTransferReport ),
            typeof ( WalletReportCollection ),
            typeof ( WalletCoinTransferredTo ),
            typeof ( WalletAccountParameters ),
            typeof ( UriInfoResult ),
            typeof ( DigidDisposition ),
            typeof ( DigidStatusResult ),
            typeof ( CredentialSource ),
            typeof ( ChatAttachmentResult ),
            typeof ( UriItem ),
            typeof ( UriCollection ),
            typeof ( RepositoryUri ),
        };

        /// <summary>
        /// Returns the static array itself, typed as IEnumerable&lt;Type&gt;, so each call yields
        /// the same array object. Callers see the entries in declaration order.
        /// </summary>
        public System.Collections.Generic.IEnumerable<System.Type> GetTypes() => _types;

    }
}
