/*
 * Before a command runs, fills the URI of a ChatItemUICommand from the listing model, looking it
 * up by the command's UserContext.
 */
using QUASADEX.UI.Controls.Abstract;
using DORSANIA.Attributes;
using Applications.Chat.Commands;
using Applications.Chat.Models.Abstract;

namespace Applications.Chat.Controls.Abstract
{
    class ChatListingControl : ListingControl
    {
        public ChatListingControl() { }

        protected override bool ExecuteCommand(object command, object parameter)
        {
            var listingModel = DataContext as ChatListingModel;
            if (listingModel != null)
            {
                ChatItemUICommand chatItemUICommand = command as ChatItemUICommand;
                if (chatItemUICommand != null)
                {
                    chatItemUICommand.URI = listingModel.GetItemURI(chatItemUICommand.UserContext);
                }
            }
            // Every command reaches the base, whether or not it was filled in, and the base's
            // result is returned.
            return base.ExecuteCommand(command, parameter);
        }
    }
}
