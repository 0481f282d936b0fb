/*
 * Shortcut constructors for data bindings. The Create methods build source bindings: a path on an
 * object, a path with a converter, or a style looked up by type and resource key. The Set methods
 * pair a target binding with a source inside a new BindingObserver; targets include an object
 * property and an element's content, style, attribute, parameter, visibility and enabled state.
 */
using CS2JS.JavaScript.HTML;
using DORSANIA.DataBindings;
using DORSANIA.Styles;
using System;

namespace DORSANIA
{
    public static class BindingFactory
    {
        public static BindingBase CreateBinding(object e, string path)
        {
            return new ObjectBinding(path) { Source = e };
        }
        public static BindingBase CreateConverterBinding(object e, string path, object converter)
        {
            return new ObjectBinding(path) { Source = e, Converter = converter };
        }
        public static BindingBase CreateStyleBinding(Element e, Type dt, string resourcekey)
        {
            return new ResourceStyleBinding(dt, resourcekey, e);
        }

        /// <summary>
        /// The target is the property named prop on e; the observer created here is neither kept
        /// nor returned by this class.
        /// </summary>
        public static void SetBinding(object e, string prop, BindingBase source)
        {
            new BindingObserver(new ObjectBinding(prop) { Source = e }, source);
        }
        public static void SetContentBinding(Element e, BindingBase source, int options)
        {
            new BindingObserver(new ContentBinding(e, options), source);
        }
        public static void SetElementStyleBinding(Element e, BindingBase source)
        {
            new BindingObserver(new ElementStyleBinding(e), source);
        }
        public static void SetElementAttributeBinding(Element e, string name, BindingBase source)
        {
            new BindingObserver(new ElementAttributeBinding(e, name), source);
        }
        public static void SetElementParameterBinding(Element e, BindingBase source)
        {
            new BindingObserver(new ElementParameterBinding(e), source);
        }
        public static void SetElementVisibilityBinding(Element e, BindingBase source)
        {
            new BindingObserver(new ElementVisibilityBinding(e), source);
        }
        public static void SetElementEnabledBinding(Element e, BindingBase source)
        {
            new BindingObserver(new ElementEnabledBinding(e), source);
        }
    }
}
