/*
 * Hands the href of every anchor to LinkActionManager once per element, tracked by a marker
 * attribute. If the manager transforms it, the href attribute is removed and the old value is kept
 * in OriginalHref. Anchors without an href only produce a warning with their DOM path and markup.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Selectors;
using System.Collections.Generic;

namespace DORSANIA.Decorators
{
    public class LinkDecorator : Decorator, IDecoratorSelector
    {
        public LinkDecorator()
        {
        }

        public override NodeEnumerationResult ApplyTo(Element e)
        {
            if (false == e.hasAttribute("f2241-20"))
            {
                e.setAttribute("f2241-20", "1");

                Trace("M2969-10: link decorator [" + this + "] '" + e.getAttribute(Attr.Href) + "' ...");

                // A missing attribute gives null and goes to the warning; an empty href is still a
                // string and is passed on.
                if (e.getAttribute(Attr.Href) is string href)
                {
                    OnApplyLink(e, href);
                }
                else
                {
                    Warning("W2266-04: link decorator missing 'href' attribute:\n" + e.GetDOMPath() + "\ncontent: " + e.innerText + "\n" + e.outerHTML);
                }
            }

            return NodeEnumerationResult.Continue;
        }

        /// <summary>
        /// Virtual so subclasses can handle links differently; the href is removed only after a
        /// successful transform, so untransformed links keep working.
        /// </summary>
        protected virtual void OnApplyLink(Element e, string href)
        {
            if (LinkActionManager.TryTransformHref(e, href))
            {
                e.removeAttribute(Attr.Href);
                e.setAttribute(Attr.OriginalHref, href);
            }
            else
            {
                Trace("W4176-01: link manager did not transform '" + href + "'.");
            }
        }

        public IEnumerable<ElementSelector> GetDecoratorSelectors()
        {
            var r = new List<ElementSelector>();

            r.Add(new TagElementSelector(AnchorTag));

            return r;
        }
    }
}
