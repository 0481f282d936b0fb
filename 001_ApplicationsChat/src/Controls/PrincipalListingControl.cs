namespace Applications.Chat.Controls
{
	using CS2JS.Runtime;
	using CS2JS.JavaScript.HTML;
	using CS2JS.JavaScript.Promises;
	using DORSANIA;
	using DORSANIA.Attributes;
	using DORSANIA.Commands;
	using DORSANIA.Controls;
	using DORSANIA.Controls.Abstract;
	using DORSANIA.Templates;

	using QUASADEX.UI.Controls.Abstract;
	using QUASADEX.UI.Controls.Serialization;
	using QUASADEX.UI.Models.Abstract;

	using Applications.Chat.Models;
	using Applications.Chat.Models.Abstract;

	using consts = QUASADEX.UI.Constants;

	/// <summary>
	/// Adds no behavior or template of its own; everything comes from ListingControl.
	/// </summary>
	class PrincipalListingControl : ListingControl
	{
	}
}
