/*
 * Matches elements carrying the single class name given at construction, tested through
 * Utility.HasClassName on every call.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Selectors
{
    public class ClassElementSelector:SimpleElementSelector
    {
        private readonly string _classname;

        public ClassElementSelector(string classname)
        {
        _classname = classname;
        }

        public override bool IsMatch(Element e)
        {
        return Utility.HasClassName(e, _classname);
        }
    }
}
