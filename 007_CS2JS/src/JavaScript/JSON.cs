/*
 * Declares parse, which returns an untyped object, and stringify, whose replacer and indentation
 * arguments are optional and default to null.
 */
namespace CS2JS.JavaScript
{
    public interface JSON : JavaScriptObject
    {
        object parse(string text);
        string stringify(object argument, object replacer = null, object space = null);
    }
}
