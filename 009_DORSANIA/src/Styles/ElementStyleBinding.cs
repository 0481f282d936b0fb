/*
 * Write-only binding that applies a written Style to its element; values that are not a Style are
 * ignored, and reading throws.
 */
using CS2JS.JavaScript.HTML;
using System;

namespace DORSANIA.Styles
{
    internal class ElementStyleBinding:BindingBase
    {
        private readonly Element _e;
        public ElementStyleBinding(Element e)
        {
        _e = e;
        }

        public override object Read()
        {
        throw new NotImplementedException("["+this+"] cannot be read.");
        }

        public override void Write(object value)
        {
        Style style = value as Style;
        if (style != null){
          style.ApplyTo(_e);
        }
        }
    }
}
