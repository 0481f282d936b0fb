/*
 * Contract for controls that expose a content Element.
 */
using CS2JS.JavaScript.HTML;

namespace DORSANIA
{
	public interface IControlWithContent
	{
		Element ContentElement { get; }
	}
}
