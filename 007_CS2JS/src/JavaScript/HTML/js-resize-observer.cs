/*
 * Describes ResizeObserver. It watches elements added with observe and passes the callback an
 * array of entries, each with border-box and content-box sizes.
 */
namespace CS2JS.JavaScript.HTML
{
    /// <summary>
    /// Receives every entry for the batch together with the observer itself, so a callback can call
    /// unobserve or disconnect.
    /// </summary>
    public delegate void ResizeObserverCallback(ResizeObserverEntry[] entries, ResizeObserver observer);

    public interface ResizeObserver : JavaScriptObject
    {
        void disconnect();
        void observe(Element e);
        void unobserve(Element e);
    }

    public interface ResizeObserverEntry : JavaScriptObject
    {
        ResizeObserverSize[] borderBoxSize { get; }
        ResizeObserverSize[] contentBoxSize { get; }
    }

    public interface ResizeObserverSize : JavaScriptObject
    {
        /// <summary>
        /// Both sizes are doubles; inline and block map to width and height in horizontal writing
        /// modes.
        /// </summary>
        double inlineSize { get; }
        double blockSize { get; }
    }
}
