using DORSANIA.Styles;

namespace DORSANIA
{
    /// <summary>
    /// This factory implements methods for creating Style instances.
    /// </summary>
    public class StyleFactory
    {
        public static CombinedStyle CreateCombinedStyle()
        {
            return new CombinedStyle();
        }

        // CONSIDERATION: support for css scopes would be useful to create multiple -distinct- styles
        // that prevent overwriting the element scope style (i.e. overlay styles). at the moment we're
        // just returning a combined style that might not work as expected when accessing elementary
        // styles only in DOM, whereas the CSS information would be here, but not in DOM.

        public static Style CreateStyleOverlay(Style addition, Style basestyle)
        {
            // The base is added first and the addition second, so the addition's inline properties
            // are set later and win on the same property. The same instance is not added twice.
            return new CombinedStyle().WithStyle(basestyle).WithStyle(addition);
        }

    }
}
