using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using Newtonsoft.Json;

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
			return null != RTE.window.ReadObjectProperty("CodeMirror");
		}

		[JavaScript("function(e, options) { return CodeMirror(e, options); }")]
		public static ICodeMirrorEditor Create(Element e, CodeMirrorOptions options = null)
		{
			// On .NET the options reach the page as the object of their JSON; CodeMirror called
			// without new makes itself with new.
			return (ICodeMirrorEditor)RTE.Host.Create("CodeMirror", e, RTE.JSON.parse(JsonConvert.SerializeObject(options)));
		}

		[JavaScript("function(e, options) { return CodeMirror.fromTextArea(e, options); }")]
		public static ICodeMirrorEditor fromTextArea(Element e, CodeMirrorOptions options = null)
		{
			return ((ICodeMirror)RTE.window.ReadObjectProperty("CodeMirror")).fromTextArea(e, RTE.JSON.parse(JsonConvert.SerializeObject(options)));
		}
	}
}
