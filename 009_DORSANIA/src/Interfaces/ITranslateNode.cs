/*
 * Contract that maps one DOM Node to another Node.
 */
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Interfaces
{
	public interface ITranslateNode
	{
		Node TranslateNode(Node argument);
	}
}
