using CS2JS.Attributes;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Templates;
using DORSANIA.Styles;
using QUASADEX.UI.Controls.Abstract;
using Applications.Chat.Commands;

namespace Applications.Chat.Controls
{
    /// <summary>
    /// Only a template: every entry in Items is rendered by ItemsControl, and this class adds no
    /// behaviour of its own.
    /// </summary>
    [ControlTemplate(@"
        <div class='.'>
            <ItemsControl ItemsSource='{Items}' />
        </div>
    ")]
    partial class UriCollectionControl : LayoutControl
    {
    }
}
