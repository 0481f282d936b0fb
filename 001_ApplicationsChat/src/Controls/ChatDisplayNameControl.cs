/*
 * Shows the bound Content text in a span styled by CssClass, which defaults to ChatDisplayName. A
 * click sends the item view command with no argument.
 */
using CS2JS.Attributes;
using DORSANIA;
using DORSANIA.Model;
using DORSANIA.Attributes;
using DORSANIA.Controls;
using Applications.Chat.Models;
using Applications.Chat.Commands;

namespace Applications.Chat.Controls
{
    [ControlTemplate(@"
        <span class='{binding element=this,path=CssClass}' onclick='OnClick'>
            <ContentPresenter Content='{binding element=this,path=Content}' />
        </span>
    ")]
    partial class ChatDisplayNameControl : LayoutControl
    {
        [NotifyProperty] public partial string Content { get; set; }
        /// <summary>
        /// Protected, so only this class or subclasses can change the span's styling.
        /// </summary>
        [NotifyProperty] protected partial string CssClass { get; set; }

        public ChatDisplayNameControl()
        {
            this.CssClass = "ChatDisplayName";
        }

        protected void OnClick()
        {
            this.SendCommand(new ChatItemViewUICommand(), null);
        }
    }
}
