using QUASADEX.UI.Controls;
using CS2JS.JavaScript.HTML;
using DORSANIA.Attributes;

namespace Applications.Chat.Controls
{
    /// <summary>
    /// List entry whose markup only shows the bound item's Name; it has no behaviour of its own.
    /// </summary>
    [ControlTemplate(ControlTags.HTML, @"
        <div class='.'>
            <ContentPresenter Content='{Name}' />
        </div>
    ")]
    internal partial class ChatItemControl : DORSANIA.LayoutControl
    {

    }
}
