namespace CS2JS.JavaScript.HTML
{
    /// <summary>
    /// Inherits the mouse coordinates and adds the transfer payload for drag and drop.
    /// </summary>
    public interface DragEvent : MouseEvent, Event, JavaScriptObject
    {
        DataTransfer dataTransfer { get; }
    }

    public interface CloseEvent : Event, JavaScriptObject
    {
        /// <summary>
        /// The close code and reason are sent by the peer; wasClean tells whether the closing
        /// handshake completed.
        /// </summary>
        int code { get; }
        string reason { get; }
        bool wasClean { get; }
    }

    public interface KeyboardEvent : Event, JavaScriptObject
    {
        string key { get; }
        string code { get; }

        bool altKey { get; }
        bool ctrlKey { get; }
        bool metaKey { get; }
    }

    public interface MessageEvent : Event, JavaScriptObject
    {
        /// <summary>
        /// Typed as object because the payload may be a string or binary data.
        /// </summary>
        object data { get; }
        string origin { get; }
    }

    public interface PointerEvent : MouseEvent, Event, JavaScriptObject
    {
        /// <summary>
        /// This api is based on https://w3c.github.io/pointerevents/.
        /// Important note: the usage of the API changed also. Use the dom method setPointerCapture instead of calling
        /// the API explicitly for the element.
        /// </summary>
        int pointerId { get; }
        /// <summary>
        /// Typical values are "mouse", "pen" and "touch".
        /// </summary>
        string pointerType { get; }
    }

    public interface PopStateEvent : Event, JavaScriptObject
    {
        object state { get; }
    }

    public interface UnloadEvent : Event, JavaScriptObject
    {
        /// <summary>
        /// Setting a non-empty value asks the browser to confirm leaving the page.
        /// </summary>
        string returnValue { get; set; }
    }
}
