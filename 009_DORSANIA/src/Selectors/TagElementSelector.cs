/*
 * Matches elements whose tagName equals the name given at construction by exact string comparison,
 * so letter case must agree.
 */
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Selectors
{
    public class TagElementSelector:SimpleElementSelector
    {
        private readonly string _tagname;

        public TagElementSelector(string tagname)
        {
        _tagname = tagname;
        }

        public override bool IsMatch(Element e)
        {
        return e.tagName==_tagname;
        }
    }
}
