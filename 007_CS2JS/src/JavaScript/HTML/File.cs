/*
 * A selected file's name, size in bytes, and MIME type.
 */
namespace CS2JS.JavaScript.HTML
{
    public interface File : JavaScriptObject
    {
        string name { get; }
        long size { get; }
        string type { get; }
    }
}
