/*
 * Account listing with no members of its own; it inherits everything from ChatListingControl.
 */
namespace Applications.Chat.Controls
{
    using Applications.Chat.Controls.Abstract;
    using CS2JS.Attributes;
    using DORSANIA;
    using DORSANIA.Attributes;
    using DORSANIA.Templates;

    internal class AccountListingControl : ChatListingControl
    {
    }
}
