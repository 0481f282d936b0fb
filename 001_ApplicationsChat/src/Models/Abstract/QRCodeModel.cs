/*
 * Base for QR code models, holding only the Text property, whose changes raise property
 * notifications for bound views.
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
using DORSANIA.Model;
using Applications.Chat.Controls.Abstract;
using Applications.Chat.Data;

namespace Applications.Chat.Models.Abstract
{
    internal abstract partial class QRCodeModel : ObservableObject
    {
        /// <summary>
        /// URI containing the content to be represented.
        /// </summary>
        [NotifyProperty]
        public partial string Text
        {
            get;
            set;
        }
    }
}
