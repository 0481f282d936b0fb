using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Styles
{
    public class CssStyle : Style
    {
        /// <summary>
        /// String that represents the assigned class name
        /// or null if not bound to a given class name,
        /// for example inline styles.
        /// </summary>
        public override string ClassName
        {
            get { return _classname; }
        }

        private readonly string _classname;

        public CssStyle(string classname)
        {
            _classname = classname;
        }

        public override void ApplyTo(Element e)
        {
            RTE.console.log("CSS applyto: "+e);
            // This replaces the whole class attribute. A null class name removes every class.
            if (ClassName != null)
                e.setAttribute("class", ClassName);
            else
                e.removeAttribute("class");
        }
    }
}
