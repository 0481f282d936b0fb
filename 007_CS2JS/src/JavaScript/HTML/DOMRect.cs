/*
 * Read-only rectangle returned by getBoundingClientRect. It is one of the few interfaces here that
 * does not extend JavaScriptObject.
 */
namespace CS2JS.JavaScript.HTML
{
    public interface DOMRect
    {
        double x { get; }
        double y { get; }
        double width { get; }
        double height { get; }

        double top { get; }
        double right { get; }
        double left { get; }
        double bottom { get; }
    }
}
