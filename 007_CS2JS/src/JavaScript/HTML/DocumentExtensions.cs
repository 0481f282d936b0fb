/*
 * Document helpers: one reads the content of a named meta tag from the head, the other creates an
 * element in the SVG namespace.
 */
namespace CS2JS.JavaScript.HTML
{
    public static class DocumentExtensions
    {
        public static string getMetaContent(this Document d, string name)
        {
            Element element;

            foreach (var n in d.head.childNodes)
            {
                if (n.nodeType == NodeType.Element)
                {
                    element = (Element)n;
                    var tagname = element.tagName;
                    var attrname = element.getAttribute("name");
                    // Only direct element children of head are checked. The tag must be exactly
                    // META or meta, and the name must match case-sensitively. The first match
                    // wins, and with no match the method returns null.
                    if ((tagname == "META" || tagname == "meta") && attrname == name)
                    {
                        return element.getAttribute("content");
                    }
                }
            }
            return null;
        }

        public static Element createElementSVG(this Document d, string tagname)
        {
            return d.createElementNS("http://www.w3.org/2000/svg", tagname);
        }

    }
}
