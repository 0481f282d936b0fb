namespace CS2JS.JavaScript.HTML
{
    public interface Document : JavaScriptObject, Node, EventTarget
    {
        HTMLElement activeElement { get; }
        HTMLElement body { get; }
        HTMLElement documentElement { get; }
        /// <summary>
        /// Typed as Element, unlike body, which is an HTMLElement.
        /// </summary>
        Element head { get; }

        /// <summary>
        /// <![CDATA[
        /// Returns "loading" while the Document is loading,
        /// "interactive" once it is finished parsing but still loading subresources,
        /// and "complete" once it has loaded.
        /// See the documentation for readyState for more details.]]>
        /// </summary>
        string readyState { get; }

        /// <summary>
        /// <![CDATA[
        /// Returns the URI of the page that linked to this page.
        ///
        /// The value is an empty string if the user navigated to the page directly
        /// (not through a hyperlink, but, for example, by typing the URL in the
        /// address bar, or by following a bookmark).]]>
        /// </summary>
        string referrer { get; }

        string title { get; set; }

        /// <summary>
        /// readonly attribute DOMString URL;
        /// </summary>
        string URL { get; }

        /// <summary>
        /// Returns null when no element has the id.
        /// </summary>
        Element getElementById(string id);
        Selection getSelection();
        Text createTextNode(string data);
        Element createElement(string tagname);
        /// <summary>
        /// The namespace is needed for SVG, since createElement would make an HTML element.
        /// </summary>
        Element createElementNS(string ns, string tagname);
        /// <summary>
        /// The coordinates are viewport coordinates, relative to the client area.
        /// </summary>
        Element elementFromPoint(double x, double y);
        DocumentFragment createDocumentFragment();
        Range createRange();
        /// <summary>
        /// Returns false when the command is unsupported or disabled.
        /// </summary>
        bool execCommand(string commandname, bool defaultui, object value);
        /// <summary>
        /// Calling this after the page has loaded replaces the whole document.
        /// </summary>
        void write(string text);
    }
}
