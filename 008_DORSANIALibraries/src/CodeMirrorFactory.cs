using CS2JS.Attributes;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Libraries
{
	[GenerateByTemplate]
	public static class CodeMirrorFactory
	{
		/// <summary>
		/// Check this before Create or fromTextArea, which call the CodeMirror global directly.
		/// </summary>
		[JavaScript("function() { return null != window[\"CodeMirror\"]; }")]
		public static bool IsAvailable()
		{
			// The C# body is never run in the browser; the JavaScript attribute replaces it, so
			// this return value does not matter.
			return false;
		}

		[JavaScript("function(e, options) { return CodeMirror(e, options); }")]
		public static ICodeMirrorEditor Create(Element e, CodeMirrorOptions options = null)
		{
			// On .NET the editor is a text area across e, one row per line of options.value.
			var area = (HTMLTextAreaElement)e.ownerDocument.createElement("textarea");
			area.value = options?.value;
			area.setAttribute("rows", ((options?.value ?? "").Split('\n').Length).ToString());
			area.setAttribute("style", "width: 100%");
			e.appendChild(area);
			return area as ICodeMirrorEditor;
		}

		[JavaScript("function(e, options) { return CodeMirror.fromTextArea(e, options); }")]
		public static ICodeMirrorEditor fromTextArea(Element e, CodeMirrorOptions options = null)
		{
			return null;
		}
	}
}
