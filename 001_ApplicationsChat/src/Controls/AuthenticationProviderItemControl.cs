/*
 * Shows an authentication provider as a selectable panel with its logo and header. A click sends
 * the select command with the bound data context as its argument, so the command carries the
 * chosen provider.
 */
using CS2JS.Attributes;
using DORSANIA;
using DORSANIA.Model;
using DORSANIA.Attributes;
using Applications.Chat.Models;
using Applications.Chat.Commands;

namespace Applications.Chat.Controls
{
    [ControlTemplate(@"
        <div class='SelectionPanel' onclick='OnClick'>
            <div class='HorizontalContainer'>
                <span>
                    <HtmlContentControl Content='{Logo}' />
                </span>
                <span>
                    <HtmlContentControl Content='{Header}' />
                </span>
            </div>
        </div>
    ")]
    partial class AuthenticationProviderItemControl : LayoutControl
    {
        protected void OnClick()
        {
            SendCommand(new ChatAuthServiceSelectUICommand(), DataContext);
        }
    }
}
