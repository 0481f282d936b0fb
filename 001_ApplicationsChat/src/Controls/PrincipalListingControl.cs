/*
 * Subclasses ListingControl without adding any members, so its rendering and behaviour come
 * entirely from ListingControl under its own type name.
 */
namespace Applications.Chat.Controls
{
	using CS2JS.JavaScript.HTML;
	using DORSANIA;
	using DORSANIA.Attributes;
	using DORSANIA.Commands;
	using DORSANIA.Controls;
	using DORSANIA.Templates;

	using QUASADEX.UI.Controls.Abstract;
	using QUASADEX.UI.Models.Abstract;

	using Applications.Chat.Models;
	using Applications.Chat.Models.Abstract;


	class PrincipalListingControl : ListingControl
	{
	}
}
