/*
 * Sets the font size and margins of header, h1, h2, h3 and h4 elements from how many SECTION
 * elements enclose them, with a floor at normal text size.
 */
using System.Collections.Generic;
using DORSANIA.Selectors;
using CS2JS.JavaScript.HTML;
using CS2JS.JavaScript.CSS;

namespace DORSANIA.Decorators
{
    public class SectionHeaderDecorator : Decorator, IDecoratorSelector
    {
        public IEnumerable<ElementSelector> GetDecoratorSelectors()
        {
            var r = new List<ElementSelector>();

            r.Add(new TagElementSelector(HeaderTag));
            r.Add(new TagElementSelector(H1Tag));
            r.Add(new TagElementSelector(H2Tag));
            r.Add(new TagElementSelector(H3Tag));
            r.Add(new TagElementSelector(H4Tag));

            return r;
        }

        public override NodeEnumerationResult ApplyTo(Element e)
        {
            int count = 0;

            // These are semantics, not layout elements
            if (e.hasAttribute(Attr.NoSectionHeader))
            {
                return NodeEnumerationResult.Continue;
            }

            double scale = 2;
            double factor = 0.8;

            Element ee = e;
            // The walk starts at e itself. A section-header-start class stops it with no further
            // shrink; an overlay or dialog frame shrinks once more by 0.8 and stops. Each SECTION
            // on the way multiplies the scale by 0.8.
            while (null != ee)
            {
                if (ee.HasClassName(SectionHeaderStartClass))
                {
                    break;
                }
                else if (ee.HasClassName(OverlayContainerClass) || ee.HasClassName(DialogPresenterFrameClass))
                {
                    scale *= 0.8;
                    break;
                }
                else if ("SECTION" == ee.tagName)
                {
                    count++;
                    scale *= factor;
                }

                ee = ee.parentElement;
            }

            // Each enclosing section shrinks the scale by the factor, so deeply nested
            // headers end at 1em.
            if (scale < 1) // don't fall below normal text size
            {
                scale = 1;
            }

            var s = ((HTMLElement)e).style;
            s.setProperty("font-size", scale.ToString() + "em");
            s.setProperty("margin-top", (scale / 6).ToString() + "em");
            s.setProperty("margin-bottom", (scale / 6).ToString() + "em");
            s.setProperty("font-weight", "600");

            // Records how many SECTION elements were passed before the walk stopped.
            e.setAttribute("debug-depth", count.ToString());

            return NodeEnumerationResult.Continue;
        }
    }
}
