/*
 * Places a SplitBarControl inside each element with class VerticalSplitBar or HorizontalSplitBar,
 * once per element, tracked by a marker attribute. An element with both classes gets a vertical
 * bar.
 */
using CS2JS.JavaScript.HTML;
using DORSANIA.Controls;
using DORSANIA.Selectors;
using System.Collections.Generic;

namespace DORSANIA.Decorators
{
    class SplitBarDecorator : Decorator, IDecoratorSelector
    {
        public IEnumerable<ElementSelector> GetDecoratorSelectors()
        {
            var r = new List<ElementSelector>();

            r.Add(new ClassElementSelector("VerticalSplitBar"));
            r.Add(new ClassElementSelector("HorizontalSplitBar"));
            return r;
        }

        public override NodeEnumerationResult ApplyTo(Element e)
        {
            if (false == e.hasAttribute("f2682-04"))
            {
                e.setAttribute("f2682-04", "");

                if(e.HasClassName("VerticalSplitBar"))
                {
                    var c = new SplitBarControl();
                    c.IsVertical = true;
                    // Setting Parent puts the control inside the decorated element.
                    c.Parent = e;
                }
                else
                {
                    var c = new SplitBarControl();
                    c.IsVertical = false;
                    c.Parent = e;
                }
            }

            return NodeEnumerationResult.Continue;
        }
    }
}
