/*
 * Matches an element carrying any of the listed class names, stopping at the first hit; an empty
 * list matches nothing.
 */
using System.Collections.Generic;
using CS2JS.JavaScript.HTML;


namespace DORSANIA.Selectors
{
    public class ClassAlternativeElementSelector:SimpleElementSelector
    {
        public List<string> ClassNames = new List<string>();
        public override bool IsMatch(Element e)
        {
        foreach(string s in ClassNames)
          if(e.HasClassName(s)) return true;
        return false;
        }
    }
}
