/*
 * Read-only parts of a parsed URL.
 */
namespace CS2JS.JavaScript.HTML
{
    public interface URL : JavaScriptObject
    {
        string protocol { get; }
        string hash { get; }
        string hostname { get; }
        string pathname { get; }
        string search { get; }
    }
}
