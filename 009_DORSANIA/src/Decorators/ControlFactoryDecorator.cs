/*
 * Creates a Control for each element matched by the control class selector. The controltype
 * attribute names the type to instantiate, and the optional controldata attribute holds JSON that
 * is written into the control's properties before the control's Parent is set to the element.
 * Errors are thrown as exceptions rather than logged, and ApplyTo returns Skip whether or not a
 * control was made.
 */
using DORSANIA.Controls;
using DORSANIA.Selectors;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using System;
using System.Collections.Generic;

namespace DORSANIA.Decorators
{
    public class ControlFactoryDecorator :
        Decorator,
        IDecoratorSelector
    {
        public IEnumerable<ElementSelector> GetDecoratorSelectors()
        {
            var selectors = new List<ElementSelector>();
            selectors.Add(new ClassElementSelector("control"));
            return selectors;
        }

        public override NodeEnumerationResult ApplyTo(Element e)
        {
            if (ControlManager.GetAssociatedControl(e) == null)
            {
                // The marker is set before any work, so if construction throws, later passes do
                // not attempt the element again.
                if (e.hasAttribute("f2368_12") == false)
                {
                    e.setAttribute("f2368_12", "");
                    var controltypename = e.getAttribute("controltype");
                    var controldata = e.getAttribute("controldata");
                    this.ApplyToElement(e, controltypename, controldata);
                }
            }
            return NodeEnumerationResult.Skip;
        }

        /// <summary>
        /// Throws on an empty type name, on an unresolved type, or on a created instance that is
        /// not a Control; the instance is made with its parameterless constructor.
        /// </summary>
        public void ApplyToElement(Element e, string typename, string data)
        {
            if (typename.IsEmptyString())
                throw new Exception("E2092-30: control decorator is missing 'controltype' attribute.");

            var t = Utility.FindType(typename);
            if (null == t)
                throw new Exception("E2092-29: control decorator runtime type [" + typename + "] was not found.");

            object instance = Activator.CreateInstance(t);
            if (instance is Control control)
                this.ApplyControlToElement(e, control, data);
            else
                throw new Exception("E3868-03: control decorator argument [" + instance + "] was not supported, [" + nameof(Control) + "] expected.");
        }

        void ApplyControlToElement(Element e, Control c, string data)
        {
            this.Trace("control [" + c + "] created.");
            // A data value of a single dot means the JSON payload is taken from the element's own
            // text instead of from the attribute.
            if ("." == data)
                data = e.textContent;

            if (data.IsEmptyString() == false)
            {
                try
                {
                    this.Trace("initializing control [" + c + "] data:\n" + data);
                    Utility.WriteObjectPropertiesFromJson(c, data);
                }
                catch (Exception x)
                {
                    // Any failure while parsing the JSON or writing properties is rethrown with
                    // the offending payload appended.
                    throw new Exception("E2152-13: malformed control data: " + x + "\n" + data);
                }
            }
            // The control is attached only after its properties are set, so a malformed payload
            // throws before any attachment. The first control made is the application's main one.
            Application.Instance.MainControl ??= c;
            c.Parent = e;
        }
    }
}
