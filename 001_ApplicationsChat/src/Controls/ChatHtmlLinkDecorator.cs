/*
 * Replaces each link element's contents with a rendering of a UriInfoModel built from the link's
 * href.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Decorators;
using DORSANIA.Extensions;
using DORSANIA.Templates;
using Applications.Chat.Models;

namespace Applications.Chat.Controls
{
#pragma warning disable 1591 // prevent compiler warning: Missing XML comment for publicly visible type or member

	internal class ChatHtmlLinkDecorator : LinkDecorator
	{
		public ChatHtmlLinkDecorator ()
		{
			Verbose = true;
		}

		/// <summary>
		/// If a data template for UriInfoModel is found from the element's context, the element is
		/// emptied and rendered with a model holding only the URI. Otherwise it is left as it was
		/// and the warning logs its DOM path.
		/// </summary>
		protected override void OnApplyLink (Element e, string href)
		{
			var template = ResourceManager.LookupDataTemplate (e, typeof(UriInfoModel), null);
			if (null != template) {
				Trace ("M4627-28: render URI " + href + " model ...");
				e.clearNode ();
				var model = new UriInfoModel { URI = href };
				template.Render (model, e);
			} else {
				Warning ("W4627-17: data-template for [UriInfoModel] not available:\n" + Utility.GetDOMPath (e));
			}
		}

	}
}
