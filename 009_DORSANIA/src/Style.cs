using CS2JS.JavaScript.HTML;
using System.Collections.Generic;

namespace DORSANIA
{
    /// <summary>
    /// Base class that defines CSS styling on the browser user interface.
    /// </summary>
    public abstract class Style
    {
        /// <summary>
        /// Space-separated CSS class names. An empty string means none.
        /// </summary>
        public abstract string ClassName { get; }

        /// <summary>
        /// Apply CSS style to the browser user interface.
        /// 
        /// This is relevant for CombinedStyle and styles used to implement
        /// type for type defaults such as textbox and passwordbox controls.
        /// </summary>
        /// <param name="e"></param>
        public abstract void ApplyTo(Element e);

        /// <summary>
        /// Get the elementary style information, if supported
        /// by the style implementation.
        /// </summary>
        public virtual IEnumerable<IStyleElement> Elements
        {
            // Null means the style contributes no inline property elements.
            get { return null; }
        }

        /// <summary>
        /// Event to notify about the style being modified.
        /// </summary>
        public event System.EventHandler StyleChanged;

        protected void TriggerStyleChanged()
        {
            // Raised with this style as sender and null event arguments.
            if (null != StyleChanged)
                StyleChanged(this, null);
        }
    }
}
