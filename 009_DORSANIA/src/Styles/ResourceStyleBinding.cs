/*
 * Read-only binding that resolves a named Style from the resource dictionaries returned for its
 * source element, searching first with the control type and then untyped; the constructor moves
 * the element into Source through Activate.
 */
using System;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Extensions;

namespace DORSANIA.Styles
{
    internal class ResourceStyleBinding:BindingBase
    {
        private readonly Type _dt;
        private readonly string _key;
        private Element _e;
        public ResourceStyleBinding(Type controltype, string key, Element e)
        {
        _dt  = controltype;
        _key = key;
        _e = e;
        Activate();
        }

        public override object Read()
        {
        // look-up style key in all dictionaries scoped at the source element,
        // first for the given control type, then without a type.
        Style result = null;
        Type t = _dt;
        Element p = (Element)Source;
        int i = 0;
        // ++i<3 allows two passes: i becomes 1 for the typed lookup, 2 for the untyped one, and 3
        // stops the loop; p is not changed between passes.
        while(
          p!=null && 
          result==null && 
          ++i<3)
        {
          foreach(IResourceDictionary dictionary in ResourceManager.GetDictionaries(p)){
            if((result = dictionary.LookupStyle(_key, t))!=null){
              break;
            }
          }
          t=null;
        }
        // Warns only when an element was available and neither pass found the style.
        if(p!=null && result==null){
          Warning("M2091-06: style '"+_dt.Name+":"+_key+"' was not found along:\n" +Utility.GetDOMPath(p));
        }
        return result;
        }

        public override void Write(object value)
        {
        Warning("E2091-05: cannot write a [ResourceStyleBinding].");
        }

        private void Activate()
        {
        if(_e!=null){
            Source = _e;
            _e = null;
        }
        else {
          Trace("W2093-06: source element is not defined.");
        }
        }
    }
}
