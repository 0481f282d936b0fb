/*
 * Interactive model holding a chat read result and a list of action objects for a chat item's
 * header; both are settable and start as null.
 */
using System.Collections.Generic;

using System.Dynamic;



using QUASADEX.UI;

using QUASADEX.UI.Models.Abstract;

using CS2JS.JavaScript;

using DORSANIA;

using DORSANIA.Model;

using Applications.Chat.Data;

namespace Applications.Chat.Models
{
    internal class ChatItemHeaderModel : InteractiveModel
    {
        public ChatReadResult Result { get; set; }

        public List<object> Actions { get; set; }

        public ChatItemHeaderModel()
        {
        }
    }
}
