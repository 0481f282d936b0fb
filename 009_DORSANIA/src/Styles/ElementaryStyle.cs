/*
 * A style made of one CSS property and value. Its ClassName is empty and its Elements yields
 * itself, so inside a CombinedStyle it adds no class but is applied as an inline property.
 */
using System.Collections.Generic;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Styles
{
    /// <summary>
    /// A CSS (element) that associates a CSS property with a value.
    /// </summary>
    public class ElementaryStyle 
        : Style
        , IStyleElement
    {
        private string _property;
        private string _value;

        public override string ClassName
        {
            get { return ""; }
        }
        public string Property
        {
            get { return _property; }
        }
        public string Value
        {
            get { return _value; }
        }

        public override IEnumerable<IStyleElement> Elements
        {
            get { return new[] { this }; }
        }

        public ElementaryStyle(string property, string value)
        {
            _property = property;
            _value = value;
        }

        /// <summary>
        /// Replaces the whole style attribute; for example ("width", "99%") leaves style="width:
        /// 99%".
        /// </summary>
        public override void ApplyTo(Element e)
        {
            e.setAttribute("style", _property + ": " + _value);
        }

    }
}
