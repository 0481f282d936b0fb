/*
 * An interactive model whose only member is a settable URI marked NotifyProperty, like the
 * bindable properties of the other models.
 */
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
	partial class ImageViewerModel : InteractiveModel
	{
		[NotifyProperty] public partial string URI { get; set; }
 	}
}
