/*
 * Write-only binding that copies a list of Key/Value objects onto its element as attributes; Read
 * always returns null.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using System.Collections.Generic;


namespace DORSANIA.Styles
{
    public class ElementParameterBinding:BindingBase
    {
        private readonly Element _e;
        public ElementParameterBinding(Element e)
        {
        _e = e;
        }

        public override object Read()
        {
        return null;
        }

        public override void Write(object value)
        {
        if (value != null){
          // The value must be a List<object>; a null write changes nothing, and attributes not in
          // the list are left in place.
          List<object> list = (List<object>)value;
          foreach (object o in list) {
            string key   = (string)Utility.ReadObjectProperty(o,"Key");
            string text  = (string)Utility.ReadObjectProperty(o,"Value");
            _e.setAttribute(key,text);
          }
        }
        }
    }
}
