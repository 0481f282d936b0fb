/*
 * Wraps a render delegate that draws a control's template.
 */
using System;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Templates
{
    public class ControlTemplate
    {
        private readonly Action<Element> _render;

        public ControlTemplate(Action<Element> action)
        {
            _render = action;
        }

        public void ApplyTo(Control c)
        {
            // The delegate receives the control's Parent element.
            _render(c.Parent);
        }
    }
}
