/*
 * Runs on every element. It resolves each class name to a Style through ResourceManager, combines
 * the styles found and applies them to the element. Results are cached per decorator instance, and
 * missing styles are stored as NoStyle so they are not looked up again. An element whose AppStyle
 * attribute is "disable" returns Skip without any styling.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Selectors;
using DORSANIA.Styles;
using System.Collections.Generic;
using DORSANIA.Templates;
using DORSANIA.Extensions;

namespace DORSANIA.Decorators
{
    public class StyleApplicationDecorator : Decorator, IDecoratorSelector
    {
        IResourceDictionary _cache;

        public StyleApplicationDecorator()
        {
            _cache = new ResourceDictionary
            {
                DebugTag = GetType().Name
            };
        }

        public override NodeEnumerationResult ApplyTo(Element e)
        {
            string cs;

            if (e.getAttribute(Attr.AppStyle) == "disable")
            {
                return NodeEnumerationResult.Skip;
            }

            if (!((cs = e.getAttribute(Attr.Class)).IsEmptyString()))
            {
                Style s;
                var combined = new CombinedStyle();

                // Splits on single spaces only, so repeated spaces give empty keys, which are
                // looked up and cached like any other.
                foreach (var key in cs.Split(' '))
                {
                    s = GetStyle(e, key);
                    if (s != null && !(s is NoStyle))
                    {
                        combined.AddStyle(s);
                    }
                }

                // Applied even when no class produced a style.
                combined.ApplyTo(e);
            }

            return NodeEnumerationResult.Continue;
        }

        public IEnumerable<ElementSelector> GetDecoratorSelectors()
        {
            var r = new List<ElementSelector>();
            r.Add(new AnyElementSelector());
            return r;
        }

        /// <summary>
        /// The cache is keyed by class name only, so whatever is found for the first element with a
        /// class is reused for every later element with that class.
        /// </summary>
        Style GetStyle(Element e, string key)
        {
            Style r = _cache.LookupStyle(key);
            if (null == r)
            {
                r = ResourceManager.LookupClassStyle(e, key);
                r = r ?? new NoStyle();
                _cache.AddResource(new ResourceIdentifier { Kind = ResourceKind.Style, Key = key }, r);
            }
            return r;
        }
    }
}
