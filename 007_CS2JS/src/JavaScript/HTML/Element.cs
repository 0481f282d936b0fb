/*
 * Describes a DOM element: its attributes, markup, geometry and scrolling, and pointer capture.
 */
namespace CS2JS.JavaScript.HTML
{
    /// <summary>
    /// https://dom.spec.whatwg.org/#element
    /// </summary>
    public interface Element : JavaScriptObject, Node, EventTarget
    {
        NamedNodeMap attributes { get; }
        string id { get; }
        string tagName { get; }
        string innerHTML { get; set; }
        string outerHTML { get; }
        string contentEditable { get; set; }
        /// <summary>
        /// The offset, client and scroll measurements are all doubles and read-only here; scrolling
        /// goes through the scroll methods instead.
        /// </summary>
        double offsetLeft { get; }
        double offsetTop { get; }
        double offsetWidth { get; }
        double offsetHeight { get; }
        double clientLeft { get; }
        double clientTop { get; }
        double clientWidth { get; }
        double clientHeight { get; }
        double scrollLeft { get; }
        double scrollTop { get; }
        double scrollWidth { get; }
        double scrollHeight { get; }

        string getAttribute(string name);
        DOMRect getBoundingClientRect();
        bool hasAttribute(string name);
        void setAttribute(string name, string value);
        void removeAttribute(string name);
        /// <summary>
        /// Two overloads: explicit x and y coordinates, or a single options object passed through
        /// as is.
        /// </summary>
        void scroll(double x, double y);
        void scroll(object options);
        void scrollIntoView(bool alignwithtop);
        /// <summary>
        /// Takes the pointerId of a PointerEvent; releasePointerCapture ends the capture started
        /// with the same id.
        /// </summary>
        void setPointerCapture(int pointerid);
        void releasePointerCapture(int pointerid);
    }
}
