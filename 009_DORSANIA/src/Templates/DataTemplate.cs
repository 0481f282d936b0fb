using CS2JS.JavaScript.HTML;
using System;

namespace DORSANIA.Templates
{
    /// <summary>
    /// This class represents a data template - in terms of a custom Action delegate method -
    /// which is finally responsible to fill out the cotnrol content with HTML data.
    /// </summary>
    public class DataTemplate
    {
        private readonly Action<object, Element> _render;

        public DataTemplate(Action<object, Element> render)
        {
            _render = render;
        }

        /// <summary>
        /// The delegate receives the data object and the target element to fill.
        /// </summary>
        public void Render(object o, Element e)
        {
            _render(o, e);
        }
    }
}
