/*
 * Finds the decoration manager that governs an element by walking from the element itself up
 * through its parents. It stops at the first one that carries the DecorationManagerBinding class
 * and has a resolvable type name whose new instance is a DecorationManager. It returns null when
 * the walk passes the root without a match.
 */
namespace DORSANIA.Decorators
{
    using CS2JS.JavaScript;
    using CS2JS.JavaScript.HTML;
    using System;

    public static class DecoratorBindingSelector
    {
        /// <summary>
        /// Auto-creates decoration managers by ancestral class search.
        /// </summary>
        public static DecorationManager GetDecorationManager(Element e)
        {
            DecorationManager manager = null;
            while (e != null && manager == null)
            {
                if (e.HasClassName("DecorationManagerBinding"))
                {
                    Type t;
                    var tn = e.getAttribute("data-decoratortypename");
                    if (tn.IsEmptyString() == false && null != (t = Utility.FindType(tn)))
                        manager = Activator.CreateInstance(t) as DecorationManager;
                }
                e = e.parentElement;
            }
            return manager;
        }
    }
}
