/*
 * Marker interfaces for page text nodes, fragments and rendering contexts, and the load event's
 * name.
 */
namespace CS2JS.JavaScript.HTML
{
    public interface Text : Node
    {
    }

    public interface DocumentFragment : Node
    {
    }

    public interface RenderingContext : JavaScriptObject
    {
    }

    public static class HTMLEvent
    {
        public const string Load = "load";
    }
}
