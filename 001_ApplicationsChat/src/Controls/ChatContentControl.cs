using CS2JS.JavaScript.HTML;
using CS2JS.Attributes;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Attributes;
using DORSANIA.Templates;
using DORSANIA.Model;
using Applications.Chat.Models;
using Applications.Chat.Data;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.UI.Controls.Abstract;

namespace Applications.Chat.Controls
{
    /// <summary>
    /// The body content is rendered against Result/BaseURI, and the References collection becomes
    /// the attachment list below it.
    /// </summary>
    [ControlTemplate(@"
        <div class='.'>
            <div class='ChatContentHeader'>
                <ContentPresenter Content='{Header}' />
            </div>
            <div class='ChatContentBody'>
                <ChatHtmlContentControl BaseURI='{Result/BaseURI}' Content='{Content}' />
            </div>
            <div class='ChatAttachmentContainer'>
                <ItemsControl ItemsSource='{References}' />
            </div>
            <div class='ChatContentFooter' />
        </div>
    ")]
    partial class ChatContentControl : InteractiveControl
    {
    }
}
