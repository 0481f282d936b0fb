/*
 * Predicate base deciding which elements a decoration rule applies to.
 */
using CS2JS.JavaScript.HTML;

namespace DORSANIA
{
    public abstract class ElementSelector
    {
        public abstract bool IsMatch(Element e);
    }
}
