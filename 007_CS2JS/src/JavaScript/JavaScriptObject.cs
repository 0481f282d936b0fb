namespace CS2JS.JavaScript
{
    /// <summary>
    /// Marks an object that lives on the JavaScript side; the host implements the interfaces that derive from it.
    /// </summary>
    public interface JavaScriptObject
    {
    }

    /// <summary>
    /// A page object whose properties are read and written by name, declared or not, as JavaScript does.
    /// </summary>
    public interface IExpando
    {
        object this[string name] { get; set; }
    }
}
