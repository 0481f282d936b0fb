namespace CS2JS.JavaScript
{
    /// <summary>
    /// Marks an object that lives on the JavaScript side; the host implements the interfaces that derive from it.
    /// </summary>
    public interface JavaScriptObject
    {
    }
}
