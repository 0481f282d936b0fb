using System.Collections.Generic;
using CS2JS.JavaScript.HTML;
using CS2JS.JavaScript;
using CS2JS.DotNet;

namespace DORSANIA.Styles
{
    /// <summary>
    /// Ordered list of child styles. The same instance appears at most once.
    /// </summary>
    public class CombinedStyle : Style
    {
        public readonly List<Style> _styles;

        public override string ClassName
        {
            get
            {
                return _styles.Select(e => e.ClassName).ToSeparatorList(" ");
            }
        }

        /// <summary>
        /// Return the list of elementary style elements that are
        /// the ones wo (CSS) which the set of _styles couldn't be
        /// realized.
        /// </summary>
        public override IEnumerable<IStyleElement> Elements
        {
            get { return GetElements(); }
        }

        /// <summary>
        /// Switch that is used to force trace output to the console window even if
        /// the normal DEBUG condition is disabled.
        /// </summary>
        public bool Verbose = false;

        public CombinedStyle()
        {
            _styles = new List<Style>();
        }

        public override string ToString()
        {
            return GetType().Name + "(" + _styles.Count + ")";
        }

        public override void ApplyTo(Element e)
        {
            if (Verbose)
            {
                var cs = ClassName;
                cs = Utility.IsEmptyString(cs) ? null : cs;
                var es = GetElements().Select(u => u.Property + ": " + u.Value).ToSeparatorList("; ");
                es = Utility.IsEmptyString(es) ? null : es;
                RTE.console.log("[CombinedStyle] applying " + _styles.Count + " style(s):\n" +
                    "- target: " + Utility.GetDOMPath(e) + "\n" +
                    "- class: " + cs + "\n" +
                    "- style: " + es
                    );
            }

            foreach (var s in _styles)
            {
                
                var ss = s.ClassName;
                // Styles with an empty class name contribute only inline properties.
                if (!Utility.IsEmptyString(ss))
                {
                    Utility.SetClassName(e, ss);
                }
            }
            var html = (HTMLElement)e;
            // Inline properties are set in insertion order, so a later style overrides an earlier
            // one on the same property.
            foreach (var s in GetElements())
            {
                html.style.setProperty(s.Property, s.Value);
            }
        }

        /// <summary>
        /// Add another style to the list of styles that need to be applied.
        /// Notice that this extension uses inline styles in addition to CSS.
        /// 
        /// Having the ElementaryStyle associataion to the css and to the object
        /// would be useful for debugging purpose, but keep in mind that this
        /// would also require more resources to maintain the mapping.
        /// 
        /// "overlay" attributes, etc., is still missing
        /// </summary>
        /// <param name="s"></param>
        public void AddStyle(Style s)
        {
            // NoStyle cannot be combined and is rejected.
            if (s is NoStyle)
                throw new System.ArgumentException("E2093-12: cannot combine [NoStyle] with other styles.");

            // Re-adding a style already present does nothing and raises no event.
            if (!_styles.Contains(s))
            {
                _styles.Add(s);
                TriggerStyleChanged();
            }
        }

        public CombinedStyle WithStyle(Style s)
        {
            AddStyle(s);
            return this;
        }

        public bool RemoveStyle(Style s)
        {
            // The change event fires only when something was actually removed.
            var found = _styles.Remove(s);
            if (found)
            {
                TriggerStyleChanged();
                return true;
            }
            return false;
        }

        private IEnumerable<IStyleElement> GetElements()
        {
            return _styles.SelectMany(e => e.Elements ?? new IStyleElement[0]);
        }
    }
}
