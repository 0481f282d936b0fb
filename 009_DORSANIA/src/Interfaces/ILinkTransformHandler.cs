/*
 * Contract for decorating an anchor Element, given its href, with a boolean result.
 */
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Interfaces
{
	public interface ILinkTransformHandler
	{
		bool DecorateAnchor(Element e, string href);
	}
}
