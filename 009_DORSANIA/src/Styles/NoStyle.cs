using CS2JS.JavaScript.HTML;

namespace DORSANIA.Styles
{
    /// <summary>
    /// Removes any applied style from element tag.
    /// </summary>
    public sealed class NoStyle : Style
    {
        /// <summary>
        /// Null because this style has no class of its own.
        /// </summary>
        public override string ClassName{
        get{ return null; }
        }
        /// <summary>
        /// Removes both the class and the inline style attributes, so neither class rules nor
        /// inline properties remain.
        /// </summary>
        public override void ApplyTo(Element e)
        {
        e.removeAttribute("class");
        e.removeAttribute("style");
        }
    }
}
