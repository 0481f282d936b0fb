/*
 * Mouse events with modifier keys, client and page coordinates, and a typed button value.
 */
namespace CS2JS.JavaScript.HTML
{
    /// <summary>
    /// Maps the numeric button codes: 0 is left, 1 is middle, 2 is right.
    /// </summary>
    public enum MouseButton
    {
        Left = 0,
        Middle = 1,
        Right = 2
    }

    public interface MouseEvent : Event, JavaScriptObject
    {
        bool altKey { get; }
        double clientX { get; }
        double clientY { get; }
        bool ctrlKey { get; }
        double pageX { get; }
        double pageY { get; }
        MouseButton button { get; }
    }
}
