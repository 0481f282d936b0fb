/*
 * Two bindings that connect a bound value to a DOM element. The attribute binding reads and writes
 * one named attribute. For an INPUT bound to "value" it also listens for the change event to raise
 * ValueChanged, and it keeps the live value property in step. The enabled binding maps the bound
 * value to the inverse of an input's disabled flag.
 */
using System;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Styles
{
    /// <summary>
    /// Implements a data binding with HTML element attributes.
    /// </summary>
    class ElementAttributeBinding
        : BindingBase
    {
        private readonly string _aname;

        public ElementAttributeBinding(Element e, string aname)
 	        : base()
        {
            _aname = aname;
            Source = e;
            // Only INPUT/value gets the listener, because user edits change the live value without
            // any attribute write by this binding.
            if (e.nodeName == "INPUT" && aname == "value")
            {
                e.addEventListener("change", OnValueChange);
                Trace("input change-event handler attached.");
            }
        }

        public override object Read()
        {
            Element e;
            Object v = null;

            if (null != (e = (Element)Source))
            {
                // For any INPUT this returns the live value property whatever attribute name was
                // given.
                if(e.nodeName == "INPUT")
                {
                    // If-statement is somewhat redundant and
                    // could be omitted, however want to be
                    // explicit about the semantics here.
                    v = ((HTMLInputElement)e).value;
                }
                else
                {
                    v = e.getAttribute(_aname);
                }
            }

            Trace("read "+_aname+": " + v);
            return v;
        }

        public override void Write(object value)
        {
            Element e;

            if (null != (e = (Element)Source))
            {
                // Null or false removes the attribute. Any other value is written in string form.
                if (!Utility.IsNullOrFalse(value))
                {
                    Trace("write "+_aname+": "+value+" => set.");
                    e.setAttribute(_aname, value + "");
                    // Setting the value attribute does not change what an already edited input
                    // shows, so the property is set too.
                    if (e.nodeName == "INPUT" && _aname == "value")
                        ((HTMLInputElement)e).value = value + "";
                }
                else
                {
                    Trace("write " + _aname + ": " + value + " => remove.");
                    e.removeAttribute(_aname);
                    if (e.nodeName == "INPUT" && _aname == "value")
                        ((HTMLInputElement)e).value = "";
                }
            }
        }

        /// <summary>
        /// Handler that is used to propagate changes that
        /// were determined in the UI but not immedietely
        /// carried forward automatically.
        /// </summary>
        private void OnValueChange()
        {
            base.TriggerValueChanged();
        }
    }

    class ElementEnabledBinding : BindingBase
    {
        protected HTMLInputElement Input { get { return (HTMLInputElement)Source; } }

        public ElementEnabledBinding(Element e) : base()
        {
            Source = e;
        }

        public override object Read()
        {
            return !Input.disabled;
        }

        public override void Write(object value)
        {
            // Null or false disables the input, and anything else enables it.
            Input.disabled = Utility.IsNullOrFalse(value);
        }
    }

}
