/*
 * The factory serializes these settings to JSON, and each field name becomes a CodeMirror option
 * key.
 */
namespace DORSANIA.Libraries
{
	public class CodeMirrorOptions
	{
		public string value;

		public string mode;
		/// <summary>
		/// Even when left unset, this is serialized as 0.
		/// </summary>
		public int indentUnit;
		public bool indentWithTabs;
		public bool smartIndent;
		public int tabSize;
		public bool lineNumbers;
		public string lineSeparator;
		public bool lineWrapping;
		public bool autoCloseBrackets;
		public bool autoCloseTags;
		public bool matchBrackets;
		public bool styleActiveLine;
	}
}
