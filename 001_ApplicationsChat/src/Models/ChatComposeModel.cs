using System;


using System.Dynamic;

using System.Html;

using System.Html.Data.Files;


using System.Runtime.CompilerServices;

using QUASADEX.UI;

using QUASADEX.UI.Models.Abstract;

using CS2JS.JavaScript;

using DORSANIA;

using DORSANIA.Model;

using DORSANIA.Resources;

using Applications.Chat.Data;

namespace Applications.Chat.Models
{
    /// <summary>
    /// Composes a new chat item. It differs from the base edit model only in sending the
    /// "chat-item" action.
    /// </summary>
    internal class ChatComposeModel : ChatEditModel
    {
        protected override string Action { get => "chat-item"; }

        public ChatComposeModel()
        {
            
        }
    }
}
