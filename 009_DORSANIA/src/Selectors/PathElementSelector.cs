using System.Collections.Generic;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Selectors
{
    /// <summary>
    /// Matches a chain of simple selectors against an element and its successive parents.
    /// </summary>
    public class PathElementSelector:ElementSelector
    {
        private readonly List<SimpleElementSelector> _elements;
        public PathElementSelector()
        {
        // remark: default constructor required for the VS-IDE.
        _elements = new List<SimpleElementSelector>();
        }
        
        public PathElementSelector WithElement(SimpleElementSelector s)
        {
        // Each selector is inserted at the front, so the last one added is tested against the
        // element itself and earlier ones against its ancestors.
        _elements.Insert(0,s);
        return this;
        }

        public override bool IsMatch(Element e)
        {
        foreach(SimpleElementSelector s in _elements){
          // A chain longer than the element's ancestry does not match.
          if(e==null) return false;
          if(s.IsMatch(e)==false) return false;
          e = e.parentElement;
        }
        return true;
        }

    }
}
