/*
 * Compose variant of the chat edit model. It overrides only Action, returning "chat-item", and its
 * constructor adds nothing to the ChatEditModel base.
 */
using System;


using System.Dynamic;




using System.Runtime.CompilerServices;

using QUASADEX.UI;

using QUASADEX.UI.Models.Abstract;

using CS2JS.JavaScript;

using DORSANIA;

using DORSANIA.Model;


using Applications.Chat.Data;
using Applications.Chat.Models.Abstract;

namespace Applications.Chat.Models
{
    internal class ChatComposeModel : ChatEditModel
    {
        protected override string Action { get => "chat-item"; }

        public ChatComposeModel()
        {
            
        }
    }
}
