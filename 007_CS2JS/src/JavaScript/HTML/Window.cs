/*
 * Describes the browser window, the root that gives access to the document, history, location and
 * both storage areas. It also offers dialogs, timers, scrolling, computed styles and animation
 * frames.
 */
using CS2JS.JavaScript.Browser;
using CS2JS.JavaScript.CSS;
using System;

namespace CS2JS.JavaScript.HTML
{
    public interface Window : JavaScriptObject, EventTarget
    {
        Document document { get; }
        History history { get; }
        Location location { get; }
        Storage localStorage { get; }
        Storage sessionStorage { get; }
        int innerWidth { get; }
        int innerHeight { get; }
        double scrollX { get; }
        double scrollY { get; }

        void alert(string message);
        bool confirm(string message);

        /// <summary>
        /// The returned id is the value to pass to clearTimeout to cancel the pending call.
        /// </summary>
        int setTimeout(Action action, double delayms);
        void clearTimeout(int id);

        Selection getSelection();

        /// <summary>
        /// The y coordinate defaults to 0 in both scroll methods.
        /// </summary>
        void scroll(double x, double y = 0);
        void scrollTo(double x, double y = 0);

        /// <summary>
        /// The pseudo-element argument is optional and defaults to null.
        /// </summary>
        CSSStyleDeclaration getComputedStyle(Element e, string pseudo = null);

        Window open(string url, string windowname, string options=null);

        void print();

        /// <summary>
        /// The callback receives a double timestamp for the frame, and each request fires only
        /// once.
        /// </summary>
        void requestAnimationFrame(Action<double> callback);
    }
}
