using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Libraries
{
	/// <summary>
	/// The CodeMirror global; members map by name onto it.
	/// </summary>
	public interface ICodeMirror : JavaScriptObject
	{
		ICodeMirrorEditor fromTextArea(Element e, object options);
	}
}
