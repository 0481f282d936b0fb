/*
 * Sizes iframes with class DynamicFrame: the width follows the parent's width and the height
 * follows the height of the loaded document's body. Sizing runs on each load event and on each
 * ResizeManager callback. A marker attribute keeps these listeners from being registered twice.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Controls;
using DORSANIA.Selectors;
using System.Collections.Generic;
using static CS2JS.JavaScript.RTE;

namespace DORSANIA.Decorators
{
    class FrameDecorator : Decorator, IDecoratorSelector
    {
        public override NodeEnumerationResult ApplyTo(Element e)
        {
            if (false == e.hasAttribute("F2766-12"))
            {
                e.setAttribute("F2766-12", "");

                e.addEventListener(HTMLEvent.Load, () =>
                {
                    AdjustSize(e);
                });

                // The callback reports AdjustSize's result, which is false while the frame is
                // outside the visual tree.
                ResizeManager.AddListener(() =>
                {
                    return AdjustSize(e);
                });
            }

            return NodeEnumerationResult.Skip;
        }

        /// <summary>
        /// With a 500px-wide parent and a body 300 high, the frame gets width 480px and height
        /// 310px. A parent 20 wide or less is used as is. It returns true whenever the element is
        /// in the visual tree, even if no body was read.
        /// </summary>
        bool AdjustSize(Element e)
        {
            if (e.IsInVisualTree())
            {
                Element pe = e.parentElement;
                DOMRect r = pe.getBoundingClientRect();
                HTMLIFrameElement f = (HTMLIFrameElement)e;

                // This will be null for sites that do have content
                // but are invalid and don't load.
                if (f.contentWindow.document.body != null)
                {
                    double frameWidth = f.contentWindow.document.body.scrollWidth;
                    double frameHeight = f.contentWindow.document.body.scrollHeight;

                    console.log("M2766-15: frame decorator (" + r.width + ", " + r.height + ") frame (" + frameWidth + ", " + frameHeight + ") ...");

                    var w = r.width;
                    // 20 is taken off only when the width is above 20, so the width never goes
                    // negative.
                    if (20 < w) w -= 20;

                    e.setAttribute(Attr.Width, w + "px");
                    // 10 is added to the body's scroll height.
                    e.setAttribute(Attr.Height, (frameHeight + 10) + "px");
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        public IEnumerable<ElementSelector> GetDecoratorSelectors()
        {
            var r = new List<ElementSelector>();

            r.Add(new ClassElementSelector("DynamicFrame"));

            return r;
        }
    }
}
