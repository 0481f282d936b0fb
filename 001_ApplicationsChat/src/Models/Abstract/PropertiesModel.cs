/*
 * Base detail model for chat properties that uses the chat column resource prefix and requests its
 * descriptor through a chat status command with Action "descriptor".
 */
using CS2JS.JavaScript;
using QUASADEX.UI.Models;
using CS2JS.JavaScript.Browser;
using CS2JS.JavaScript.HTML;
using CS2JS.Attributes;
using CS2JS.DotNet;
using DORSANIA;
using DORSANIA.Controls;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.Commands.Database.Results;
using QUASADEX.Commands.Errors;
using DORSANIA.Commands;
using DORSANIA.Model;
using Applications.Chat.Controls;
using Applications.Chat.Commands;
using Applications.Chat.Controls.Abstract;
using Applications.Chat.Data;

namespace Applications.Chat.Models.Abstract
{
    using Abstract;
    using QUASADEX.Commands.Database.Parameters;

    internal abstract class PropertiesModel : DetailModel
    {
        public override string ResourcePrefix
        {
            get
            {
                return "CHAT.R.Column";
            }
        }

        /// <summary>
        /// Sealed so every subclass sends the short Name of its record type, whereas the listing
        /// base sends the full name.
        /// </summary>
        protected sealed override object CreateDescriptorCommand()
        {
            return
                new ChatStatusCommand
                {
                    Action = "descriptor",
                    RecordType = this.RecordType.Name
                };
        }
    }
}
