/*
 * Element helpers. The class-name checks and edits hand off to Utility's versions, which work on
 * the class attribute. The display toggles write the inline display style. Three tree walks find a
 * child element, search ancestors for a class, and test whether an element hangs under the
 * document root.
 */
using CS2JS.Attributes;

namespace CS2JS.JavaScript.HTML
{
    public static class ElementExtensions
    {

        public static bool HasClassName(this Element e, string name)
        {
            return Utility.HasClassName(e, name);
        }

        public static void SetClassName(this Element e, string name)
        {
            Utility.SetClassName(e, name);
        }

        public static void RemoveClassName(this Element e, string name)
        {
            Utility.RemoveClassName(e, name);
        }

        public static void ToggleClassName(this Element e, string name, bool enable)
        {
            if(enable)
            {
                Utility.SetClassName(e, name);
            } else
            {
                Utility.RemoveClassName(e, name);
            }
        }

        #region visibility

        public static void ToggleVisibility(this Element e, string visibledisplay, bool enable)
        {
            // Showing writes visibledisplay and hiding writes none, so each call replaces any
            // inline display value set earlier. The variants below fix visibledisplay to block,
            // table, flex, inline or table-row.
            var s = ((HTMLElement)e).style;
            s.setProperty("display", enable ? visibledisplay : "none");
        }

        public static void ToggleVisibilityBlock(this Element e, bool enable)
        {
            var s = ((HTMLElement)e).style;
            s.setProperty("display", enable ? "block" : "none");
        }

        public static void ToggleVisibilityTable(this Element e, bool enable)
        {
            var s = ((HTMLElement)e).style;
            s.setProperty("display", enable ? "table" : "none");
        }

        public static void ToggleVisibilityFlex(this Element e, bool enable)
        {
            var s = ((HTMLElement)e).style;
            s.setProperty("display", enable ? "flex" : "none");
        }

        public static void ToggleVisibilityInline(this Element e, bool enable)
        {
            var s = ((HTMLElement)e).style;
            s.setProperty("display", enable ? "inline" : "none");
        }

        public static void ToggleVisibilityRow(this Element e, bool enable)
        {
            var s = ((HTMLElement)e).style;
            s.setProperty("display", enable ? "table-row" : "none");
        }

        #endregion visibility

        public static Element GetChildElement(this Element e, int index)
        {
            int i, n;
            // Counts element nodes only. For childNodes [text, div, text, span], index 1 returns
            // the span. A negative index or one past the last element returns null.
            for (i = n = 0; i < e.childNodes.length; i++)
            {
                var s = e.childNodes[i];
                if (s.nodeType == NodeType.Element)
                {
                    if (n++ == index)
                    {
                        return (Element)s;
                    }
                }
            }
            return null;
        }


        public static bool HasAncestorClassName(this Element e, string name)
        {
            // Starts with e itself, so an element that carries the class counts. The walk ends
            // when parentElement is null.
            for (var n = e; n != null; n = n.parentElement)
            {
                if (n.HasClassName(name))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool IsInVisualTree(this Element node)
        {
            bool r = false;
            // Returns true once the walk meets a node named HTML or a document node. A detached
            // subtree runs out at null and gives false.
            for (var n = (Node)node; n != null; n = n.parentElement)
            {
                if (n.nodeType == NodeType.Document || n.nodeName == "HTML")
                {
                    r = true;
                    break;
                }
            }
            return r;
        }

    }
}
