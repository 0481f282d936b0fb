/*
 * Describes a WebSocket as both a JavaScriptObject and an EventTarget, so listeners attach through
 * addEventListener. send accepts any object, and close takes an optional reason.
 */
using CS2JS.JavaScript.HTML;

namespace CS2JS.JavaScript.Browser
{
    public interface WebSocket : JavaScriptObject, EventTarget
    {
        string protocol { get; }
        int readyState { get; }
        string url { get; }

        void close(int code, string reason = null);
        void send(object argument);
    }
}
