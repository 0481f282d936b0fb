/*
 * HTMLElement adds inline style, focus and click to Element. The iframe variant exposes the inner
 * Window and string-valued size attributes.
 */
using CS2JS.JavaScript.CSS;

namespace CS2JS.JavaScript.HTML
{
    /// <summary>
    /// https://html.spec.whatwg.org/multipage/dom.html#htmlelement
    /// </summary>
    public interface HTMLElement : Element
    {
        CSSStyleDeclaration style { get; }

        void focus();

        void click();
    }
    
    public interface HTMLIFrameElement : HTMLElement
    {
        Window contentWindow { get; }
        /// <summary>
        /// Height and width are strings, so they can carry units or percentages.
        /// </summary>
        string height { get; set; }
        string width { get; set; }
    }
}
