using CS2JS;
using CS2JS.JavaScript;
using CS2JS.JavaScript.Browser;
using CS2JS.JavaScript.HTML;
using CS2JS.DotNet;
using CS2JS.Attributes;
using QUASADEX;
using QUASADEX.Commands;
using Applications.Chat.Data;
using Applications.Chat.Controls;
using QUASADEX.UI.Models.Abstract;

namespace Applications.Chat.Models
{
	/// <summary>
	/// Holds only the PDF address; the viewing itself is done by the html content.
	/// </summary>
	partial class EmbeddedPdfContentModel : InteractiveModel
	{
		public EmbeddedPdfContentModel(string uri)
		{
			URI = uri;
		}

		/// <summary>
		/// Get's the raw uri input for the embedded Pdf bootstrap.
		/// Note: the URI is maintained in the html (iframe) content.
		/// </summary>
		[NotifyProperty] 
		public partial string URI { get; private set; }
 	}
}
