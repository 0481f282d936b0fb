namespace CS2JS.JavaScript.HTML
{
    /// <summary>
    /// The append method has an empty body, so calls have no effect in .NET.
    /// </summary>
    public class FormData : JavaScriptObject
    {
        public void append(string name, object value, string filename)
        {
        }
    }
}
