using System.Collections.Generic;

namespace CS2JS.JavaScript.HTML
{
    /// <summary>
    /// Keeps the appended fields in order; the host's request sends them as the browser's FormData.
    /// </summary>
    public class FormData : JavaScriptObject
    {
        public readonly List<object[]> Entries = new List<object[]>();

        public void append(string name, object value, string filename)
        {
            Entries.Add(new object[] { name, value, filename });
        }
    }
}
