/*
 * Enumerations for chat data, spread over three namespaces: certificate, command, collection and
 * credential values in Applications.Chat.Data, DIGID login states, and wallet account and transfer
 * states. Every member has an explicit value, so its number stays fixed even if members are
 * reordered.
 */
namespace Applications.Chat.Data
{
    public enum CertificateDisposition
    {
        Unspecified = 0,
        SelfSigned = 0,
        TrustedName = 1,
        EndUser = 17,
        DomainAuthority = 33,
        ApplicationRoot = 49,
    }

    /// <summary>
    /// Numbered one by one from 0 to 36 with no gaps. Separator is an ordinary value here, like any
    /// command.
    /// </summary>
    public enum ChatCommandID
    {
        Unspecified = 0,
        Separator = 1,
        ItemDelete = 2,
        ItemView = 3,
        ItemProperties = 4,
        PrincipalOpen = 5,
        PrincipalCreate = 6,
        DirectoryCreate = 7,
        ContactAdd = 8,
        ContactPublish = 9,
        ContactListing = 10,
        ContactRemove = 11,
        ConversationOpen = 12,
        CollectionCreate = 13,
        CollectionMount = 14,
        RepositoryConnect = 15,
        PostingCreate = 16,
        RepositoryListing = 17,
        MessageListing = 18,
        MessageSend = 19,
        MessageReply = 20,
        MessageForward = 21,
        MessageAttachmentAdd = 22,
        MessageDelete = 23,
        SearchResult = 24,
        CredentialExport = 25,
        AccountListing = 26,
        AccountOpen = 27,
        AccountTransfer = 28,
        AccountTransferRedo = 29,
        AccountTransferRevert = 30,
        AccountTransferInquiry = 31,
        AccountReceive = 32,
        CopyToClipboard = 33,
        AccountRevert = 34,
        Upload = 35,
        Refresh = 36,
    }

    public enum CollectionDisposition
    {
        Unspecified = 0,
        /// <summary>
        /// Values are spaced in hundreds (100, 200, 500) rather than numbered one after another.
        /// </summary>
        ParametersValidated = 100,
        Mounted = 200,
        Failed = 500,
    }

    /// <summary>
    /// Unlike the other enums here, zero is mounted, so default(CollectionMountState) reads as
    /// mounted. The lowercase member names are also what ToString returns.
    /// </summary>
    public enum CollectionMountState
    {
        mounted = 0,
        notloaded = 1,
        available = 2,
        notfound = 3,
    }

    /// <summary>
    /// None is zero, so an unset CredentialSource field reads as None.
    /// </summary>
    public enum CredentialSource
    {
        None = 0,
        Local = 1,
        SCM = 2,
    }
}

namespace Applications.Chat.Data.DIGID
{
    public enum DigidDisposition
    {
        Unspecified = 0,
        Unavailable = 1,
        Ready = 2,
        Password = 3,
    }
}

namespace Applications.Chat.Data.Wallet
{
    /// <summary>
    /// Zero is Unspecified, so an unset field reads as Unspecified rather than as any account
    /// state.
    /// </summary>
    public enum AccountDisposition
    {
        Unspecified = 0,
        NotExisting = 1,
        Loading = 2,
        Active = 3,
        Terminated = 4,
        Unavailable = 5,
        Failed = 6,
    }

    public enum TransferDisposition
    {
        Unspecified = 0,
        InFlight = 1,
        Reverted = 2,
        Consumed = 3,
        NotFound = 4,
        Received = 5,
    }
}
