/*
 * Lets markup choose its decoration scheme. An element with the DecorationManagerBinding class
 * names a DecorationManager type in data-decoratortypename, and on the first visit that manager is
 * created and applied to the element. A type name that cannot be used only produces a warning.
 */
using DORSANIA.Selectors;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using System; using System.Collections.Generic;
namespace DORSANIA.Decorators
{
    public class DecoratorBindingDecorator :
        Decorator,
        IDecoratorSelector
    {
        public DecoratorBindingDecorator()
        {
        }

        public override NodeEnumerationResult ApplyTo(Element e)
        {
            if (e.hasAttribute("f2343-15") == false)
            {
                // The marker is written before the manager runs. A manager that revisits this
                // element through its own decorators therefore does not construct and apply itself
                // again.
                e.setAttribute("f2343-15", "");
                var typename = e.getAttribute("data-decoratortypename");
                // A missing or unknown type name gives no manager, and the warning below.
                var type = Utility.FindType(typename);
                var manager = type == null ? null : Activator.CreateInstance(type) as DecorationManager;
                if (manager == null)
                    this.Warning("W2104-14: unable to construct decoration manager [" + typename + "].");
                else
                    this.DecorateWork(e, manager);
            }
            return NodeEnumerationResult.Continue;
        }

        public IEnumerable<ElementSelector> GetDecoratorSelectors()
        {
            var selectors = new List<ElementSelector>();
            selectors.Add(new ClassElementSelector("DecorationManagerBinding"));
            return selectors;
        }

        void DecorateWork(Element e, DecorationManager manager)
        {
            manager.ApplyTo(e);
            this.Trace("completed.");
        }
    }
}
