/*
 * Holds a static array of the chat UI control types, plus the ChatReadResultExtensions class, in
 * the same form as the interface type set.
 */
using System;

using DORSANIA;
using DORSANIA.Commands;
using DORSANIA.Controls;

using QUASADEX.UI.Controls;


using Applications.Chat;
using Applications.Chat.Controls;
using Applications.Chat.Commands;
using Applications.Chat.Data;

using DORLERIA.Publications.Data;

namespace Applications.Chat.Configuration
{
    class CHAT_UI_ComponentTypeSet
    {
        /// <summary>
        /// The field is not readonly, unlike the array in CHAT_InterfaceTypeSet, so code inside the
        /// class could assign it a new array.
        /// </summary>
        static Type[] _types =
        {

            typeof ( ApplicationControl ),
            typeof ( ChatLinkControl ),
            typeof ( ConversationControl ),
            typeof ( AuthorControl ),
            typeof ( ContainerListingControl ),
            typeof ( ChatMenuButtonControl ),
            typeof ( ChatDisplayNameControl ),
            typeof ( Applications.Chat.Extensions.ChatReadResultExtensions ),
            typeof ( ConnectionStatusControl ),
            typeof ( ChatHtmlEditControl ),

            typeof ( ChatHtmlContentControl ),

        };
    }
}
