/*
 * Selector that matches every element it is asked about, whatever its tag.
 */
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Selectors
{
    public class AnyElementSelector:SimpleElementSelector
    {
        public override bool IsMatch(Element e)
        {
        // simplest case: "*"
        return true;
        }
    }
}
