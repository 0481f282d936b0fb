/*
 * Fluent builder for one SVG element. The constructor creates the element in the SVG namespace
 * through RTE.document. Each With call sets attributes or appends text and returns the same
 * builder, so calls can be chained. ToElement hands back that same element, which later With calls
 * still change.
 */
using CS2JS.JavaScript.HTML;

namespace CS2JS.JavaScript.SVG
{
    public class SVGBuilder
    {
        private Element _element;

        public SVGBuilder(string tagname)
        {
            // Needs RTE.Host to be set; otherwise RTE.document throws NotSupportedException.
            _element = RTE.document.createElementNS("http://www.w3.org/2000/svg", tagname);
        }

        public SVGBuilder WithAttribute(string name, string value)
        {
            _element.setAttribute(name, value);
            return this;
        }

        public SVGBuilder WithPosition(double x, double y)
        {
            // Each coordinate gets a px suffix, so 12 becomes "12px".
            _element.setAttribute("x", x.ToString() + "px");
            _element.setAttribute("y", y.ToString() + "px");
            return this;
        }

        public SVGBuilder WithText(string text)
        {
            _element.appendChild(RTE.document.createTextNode(text));
            return this;
        }

        public SVGBuilder WithAlignment(string textanchor, string alignmentbaseline)
        {
            // A null argument becomes middle, so WithAlignment(null, null) centres the text both
            // ways.
            textanchor = textanchor ?? "middle";
            alignmentbaseline = alignmentbaseline ?? "middle";
            _element.setAttribute("text-anchor", textanchor);
            _element.setAttribute("alignment-baseline", alignmentbaseline);
            return this;
        }

        public SVGBuilder WithClass(string classname)
        {
            // Replaces the whole class attribute instead of adding to it.
            _element.setAttribute("class", classname);
            return this;
        }

        public Element ToElement()
        {
            return _element;
        }

    }

}
