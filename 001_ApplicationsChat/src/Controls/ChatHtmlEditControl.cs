/*
 * Edits chat HTML, turning pasted URIs into anchors and decorating links in content it translates.
 * On extraction, content is copied through ResourceManager with this control as the element
 * filter, so TranslateNode replaces decorated anchors with plain placeholder links in the saved
 * HTML. The link decorator is created lazily on first use.
 */
using System;
using QUASADEX.Commands;
using QUASADEX.UI.Controls.Abstract;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Controls;
using DORSANIA.Extensions;
using DORSANIA.Templates;
using IResourceDictionary = DORSANIA.IResourceDictionary;
using Applications.Chat.Models;
using Applications.Chat.Models.Abstract;
using DORSANIA.Decorators;
using DORSANIA.Interfaces;
using static CS2JS.JavaScript.RTE;

namespace Applications.Chat.Controls
{

#pragma warning disable 1591 // prevent compiler warning: Missing XML comment for publicly visible type or member

	internal class ChatHtmlEditControl : HtmlEditControl, ITranslateNode
	{

		protected DecorationManager ContentDecorator {
			get { return _decorator.Value; }
		}

		/// <summary>
		/// Created on the first read of ContentDecorator; it holds a single ChatHtmlLinkDecorator
		/// rule.
		/// </summary>
		readonly Lazy<DecorationManager> _decorator;

		public ChatHtmlEditControl ()
		{
			Verbose = true;
			_decorator = new Lazy<DecorationManager> (ValidateDecorator);
		}

		DecorationManager ValidateDecorator ()
		{
			var manager = new DecorationManager ();
			manager.AddDecoratorRule (new ChatHtmlLinkDecorator ());
			return manager;
		}

		protected override void InsertContent (string text, string type)
		{
			if (type == "text/uri-list") {
				InsertUriContent (text, type);
			} else if (type == "text/plain" && text.StartsWith ("https://")) {
				InsertUriContent (text, type);
			} else {
				base.InsertContent (text, type);
			}
		}

		/// <summary>
		/// The raw text is used both as the href and as the visible text, and the anchor is handed
		/// to InsertNode.
		/// </summary>
		void InsertUriContent (string text, string type)
		{
			var content = (HTMLElement)document.createElement ("a");
			content.setAttribute ("href", text);
			// Required for editing ...
			content.setAttribute ("contenteditable", "false");
			content.innerText = text;
			this.InsertNode (content);
		}

		/// <summary>
		/// Links are decorated before the base translation runs on the same element.
		/// </summary>
		protected override Element TranslateContent (Element content)
		{
			ContentDecorator.ApplyTo (content);
			return base.TranslateContent (content);
		}

		/// <summary>
		/// A detached template element holds the scratch div, so the copy is never part of the live
		/// document. The returned string is that div's innerHTML after filtering.
		/// </summary>
		protected override string ExtractHtmlText (Element content)
		{

			var html = string.Empty;

			// We need to modify the links, we use a temporary template ...
			var temp = (HTMLTemplateElement)document.createElement ("template");
			Trace (true, "M4872-03: template.content = " + temp.content);

			var body = document.createElement ("div");
			temp.content.appendChild (body);

			// `DisableUriAdjust` because the URIs are already translated,
			// `ElementFilter` to replace URL widgets by plain links ...

			var parameters = new ResourceCopyParameters ();
			parameters.DisableUriAdjust = true;
			parameters.ElementFilter = this;

			ResourceManager.CopyResource (body, content, true, parameters);

			html = body.innerHTML;
			Trace (true, "@ExtractHtmlText:\n" + html);

			return html;

		}

		#region ITranslateNode

		/// <summary>
		/// Only A elements carrying the "f2241-20" attribute are replaced: a shallow clone keeps
		/// their attributes but drops their children and shows "(external link)". Every other node
		/// is returned unchanged.
		/// </summary>
		public Node TranslateNode (Node node)
		{
			var current = node;
			if (node.nodeType == NodeType.Element) {
				var element = (Element)node;
				if (element.tagName == "A" && element.hasAttribute ("f2241-20")) {
					var text = (Element)element.cloneNode (false);
					text.textContent = "(external link)";
					// Avoid decorating the link again ...
					text.removeAttribute ("f2241-20");
					current = text;
				}
			}
			return current;
		}

		#endregion

	}
}
