/*
 * Maps a boolean onto the element's inline display property: true restores the tag's default
 * display from VisibilityManager, null or false writes none, and Read reports visible unless
 * inline display is none.
 */
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;


namespace DORSANIA.Styles
{
    internal class ElementVisibilityBinding:BindingBase
    {
        protected HTMLElement SourceElement{
        get{ return (HTMLElement)Source; }
        }
        public ElementVisibilityBinding(Element e)
        {
        // remark: do not activate here
        Source = e;
        }

        public override object Read()
        {
        string value = SourceElement.style.getPropertyValue("display");
        return "none" != value;
        }

        public override void Write(object value)
        {
        bool re = !Utility.IsNullOrFalse(value);
        SourceElement.style.setProperty("display", (re ? VisibilityManager.GetDefaultElementDisplayStyle(SourceElement.tagName):"none"));
        }
    }
}
