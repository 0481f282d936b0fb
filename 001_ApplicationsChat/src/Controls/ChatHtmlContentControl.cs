/*
 * Shows chat HTML with links decorated by ChatHtmlLinkDecorator, through a DecorationManager set
 * as Decor when the control is created.
 */
using CS2JS.JavaScript;
using DORSANIA;
using DORSANIA.Controls;
using DORSANIA.Decorators;
using DORSANIA.Templates;

namespace Applications.Chat.Controls
{
#pragma warning disable 1591 // prevent compiler warning: Missing XML comment for publicly visible type or member

	internal class ChatHtmlContentControl : HtmlContentControl
	{
		public ChatHtmlContentControl ()
		{
			var manager = new DecorationManager ();
			manager.AddDecoratorRule (new ChatHtmlLinkDecorator ());
			this.Decor = manager;
		}
	}
}
