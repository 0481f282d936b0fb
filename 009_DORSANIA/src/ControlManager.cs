/*
 * Attaches controls, resource dictionaries and cell objects to DOM elements as object properties
 * under fixed keys and reads them back. It also broadcasts binding updates and resize notices to
 * every attached object found by a node enumeration from a starting element.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.DataBindings;
using DORSANIA.Interfaces;

namespace DORSANIA
{
    public static class ControlManager
    {
        public static void AssociateWithParent(Element parent, Control control)
        {
            parent.WriteObjectProperty("_c2086", control);
        }
        public static void DetachControl(Element e)
        {
            e.WriteObjectProperty("_c2086", null);
        }
        public static void AssociateWithDictionary(Element e, IResourceDictionary d)
        {
            e.WriteObjectProperty("_c2090", d);
        }
        /// <summary>
        /// The control key takes precedence; an element with only a dictionary, or whose control
        /// was detached by writing null, resolves to its dictionary.
        /// </summary>
        public static object GetAssociatedControl(this Element e)
        {
            return e.ReadObjectProperty("_c2086") ?? e.ReadObjectProperty("_c2090");
        }
        public static void AssociateWithCell(Element e, object cell)
        {
            e.WriteObjectProperty("_c3513", cell);
        }
        public static object GetAssociatedCell(Element e)
        {
            return e.ReadObjectProperty("_c3513");
        }
        /// <summary>
        /// Each handler returns Continue, and only attached objects implementing the matching
        /// interface are called.
        /// </summary>
        public static void UpdateBindings(Element sender)
        {
            new NodeEnumerator().WithHandler(e =>
            {
                IControlDataControl rs = ControlManager.GetAssociatedControl(e) as IControlDataControl;
                if (rs != null)
                {
                    rs.UpdateBinding();
                }
                return NodeEnumerationResult.Continue;
            })
            .ApplyTo(sender);
        }
        public static void NotifyResized(Element sender)
        {
            new NodeEnumerator().WithHandler(e =>
            {
                IControlNotifyResized rs = ControlManager.GetAssociatedControl(e) as IControlNotifyResized;
                if (rs != null)
                {
                    rs.OnResized();
                }
                return NodeEnumerationResult.Continue;
            })
            .ApplyTo(sender);
        }
    }
}
