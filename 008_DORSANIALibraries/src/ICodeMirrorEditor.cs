/*
 * The factory returns this editor handle, used for reading its text and taking focus.
 */
using CS2JS.JavaScript;

namespace DORSANIA.Libraries
{
	public interface ICodeMirrorEditor : JavaScriptObject
	{
		string getValue();
		void focus();
	}
}
