/*
 * Base event interface: it gives the target and type and can cancel the default action or stop
 * propagation.
 */
namespace CS2JS.JavaScript.HTML
{
    public interface Event : JavaScriptObject
    {
        EventTarget target { get; }
        string type { get; }

        void preventDefault();
        void stopPropagation();
    }
}
