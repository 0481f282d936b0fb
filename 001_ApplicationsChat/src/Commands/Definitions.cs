/*
 * Declares the chat UI's command and notification types as a class hierarchy in which nearly every
 * class is empty, so the concrete type is what tells one command from another. The few fields
 * carry a command's target: item commands inherit a URI from ChatItemUICommand, posting creation
 * carries a ContainerURI, and the drag-drop command carries the browser's DataTransfer. Message
 * commands extend ChatMessageUICommand and so also carry a URI. Wallet commands are also tagged
 * with IChatAccountUICommand, whichever base class they use.
 */
using DORSANIA;
using DORSANIA.Commands;
using DORSANIA.Controls;

using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

using QUASADEX.UI.Controls;

using Applications.Chat.Controls;
using Applications.Chat.Data;

namespace Applications.Chat.Commands
{
    /// <summary>
    /// Root of the plain chat commands. Subclasses add at most one field, so code that receives a
    /// command tells commands apart by their concrete type.
    /// </summary>
    internal abstract class ChatUICommand : Command
    {
    }

    /// <summary>
    /// Root of the chat notifications. It derives from NotificationCommand rather than Command.
    /// ChatModifiedUINotification, ChatSearchCompleteUINotification and ChatScrollUINotification
    /// extend it.
    /// </summary>
    internal abstract class ChatUINotification : NotificationCommand
    {
    }

    //
    // Item Commands
    //

    internal abstract class ChatItemUICommand : ChatUICommand
    {
        /// <summary>
        /// Target item of the command, as a public field that stays null until set. Every
        /// ChatItemUICommand subclass inherits it, including the message commands through
        /// ChatMessageUICommand and the wallet item commands.
        /// </summary>
        public string URI;
    }

    internal class ChatPostingCreateUICommand : ChatUICommand
    {
        /// <summary>
        /// Container that the new posting goes into. This command derives from ChatUICommand rather
        /// than ChatItemUICommand, so this is its only target field.
        /// </summary>
        public string ContainerURI;
    }

    internal class ChatCollectionCreateUICommand : ChatUICommand { }

    internal class ChatCollectionMountUICommand : ChatItemUICommand { }

    internal class ChatCollectionUnMountUICommand : ChatItemUICommand { }

    internal class ChatRepositoryConnectUICommand : ChatUICommand { }

    internal class ChatItemViewUICommand : ChatItemUICommand { }

    internal class ChatItemPropertiesUICommand : ChatItemUICommand { }

    internal class ChatItemDeleteUICommand : ChatItemUICommand { }

    internal class ChatEditCollectionUICommand : ChatUICommand { }
    
    internal class ChatUserPublishUICommand : ChatUICommand { }

    internal class ChatContentPublishUICommand : ChatUICommand { }

    internal class ChatContactPublishUICommand : ChatItemUICommand { }

    internal class ChatContactRemoveUICommand : ChatItemUICommand { }

    internal class ChatSearchResultUICommand : ChatUICommand { }

    internal class ChatSearchCompleteUINotification : ChatUINotification { }

    internal class ChatContactAddUICommand : ChatItemUICommand { }

    internal class ChatContactListingUICommand : ChatItemUICommand { }

    internal class ChatConversationOpenUICommand : ChatItemUICommand { }

    //
    // Principal Commands
    //

    internal class ChatPermissionRemoveUICommand : ChatUICommand { }

    internal class ChatPermissionGrantWriteUICommand : ChatUICommand { }

    internal class ChatPrincipalListUICommand : ChatUICommand { }

    internal class ChatPrincipalOpenUICommand : ChatUICommand { }

    internal class ChatUploadUICommand : ChatUICommand { }

    internal class ChatRefreshUICommand : ChatUICommand { }

    internal class ChatRepositoryListingUICommand : ChatUICommand { }

    //
    // Messaging
    //

    internal class ChatMessageListingUICommand : ChatUICommand { }

    /// <summary>
    /// Not abstract, so it can be created directly. It is also the base for the send,
    /// attachment-add, reply, forward and delete commands, which inherit URI through it.
    /// </summary>
    internal class ChatMessageUICommand : ChatItemUICommand { }

    internal class ChatMessageSendUICommand : ChatMessageUICommand { }

    internal class ChatMessageAttachmentAddUICommand : ChatMessageUICommand { }

    internal class ChatMessageReplyUICommand : ChatMessageUICommand { }

    internal class ChatMessageForwardUICommand : ChatMessageUICommand { }

    internal class ChatMessageDeleteUICommand : ChatMessageUICommand { }

    //
    // Credentials and Authentication
    //

    internal class ChatCredentialExportUICommand : ChatItemUICommand { }

    internal class ChatCredentialCreateUICommand : ChatUICommand { }

    //
    // Wallet
    //

    /// <summary>
    /// Marks the wallet account commands.
    /// </summary>
    internal interface IChatAccountUICommand { }

    internal class ChatAccountListingUICommand : ChatUICommand, IChatAccountUICommand { }

    internal class ChatAccountOpenUICommand : ChatUICommand, IChatAccountUICommand { }

    /// <summary>
    /// The only wallet command that is also marked ISelectionSuppressCommand.
    /// </summary>
    internal class ChatAccountViewUICommand : ChatItemUICommand, IChatAccountUICommand, ISelectionSuppressCommand { }

    internal class ChatAccountTransferUICommand : ChatItemUICommand, IChatAccountUICommand { }

    internal class ChatAccountReceiveUICommand : ChatItemUICommand, IChatAccountUICommand { }

    internal class ChatAccountTransferRedoUICommand : ChatItemUICommand, IChatAccountUICommand { }

    internal class ChatAccountTransferRevertUICommand : ChatItemUICommand, IChatAccountUICommand { }

    internal class ChatAccountTransferInquiryUICommand : ChatItemUICommand, IChatAccountUICommand { }

    internal class ChatCopyToClipboardUICommand : ChatUICommand { }

    internal class ChatLoginUICommand : ChatUICommand { }

    internal class ChatLogoutUICommand : ChatUICommand { }

    internal class ChatAuthServiceSelectUICommand : ChatUICommand { }

    internal class ChatModifiedUINotification : ChatUINotification { }

    internal class ChatDragDropUINotification : ChatUICommand
    {
        /// <summary>
        /// Browser drag-and-drop payload from the CS2JS HTML bindings, passed along with the
        /// command.
        /// </summary>
        public DataTransfer Transfer;
    }

    internal class ChatDigidLoginCompleted : ChatUICommand
    {
    }

    internal class ChatScrollUINotification : ChatUINotification
    {
    }

    internal class TextEditSaveUICommand : ChatUICommand { }

    internal class RegisterScrollTargetUICommand : ChatUICommand
    {
    }
}
