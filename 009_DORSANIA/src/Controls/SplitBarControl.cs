/*
 * After rendering, attaches mouseover and mousemove listeners to the parent element. Both handlers
 * only write trace messages, and IsVertical is not read here.
 */
using CS2JS.JavaScript.HTML;
using Templates = DORSANIA.Templates;
using CS2JS.Attributes;

namespace DORSANIA.Controls
{
    public partial class SplitBarControl : DecoratorControl
    {
        [NotifyProperty]
        public partial bool IsVertical { get; set; }


        public SplitBarControl()
        {
        }

        protected override void RenderComplete()
        {
            base.RenderComplete();
            this.Parent.addEventListener<MouseEvent>("mouseover", this.OnMouseOver);
            this.Parent.addEventListener<MouseEvent>("mousemove", this.OnMouseMove);
        }

        private void OnMouseOver(MouseEvent e)
        {
            this.Trace("OnMouseOver");
        }

        private void OnMouseMove(MouseEvent e)
        {
            this.Trace("OnMouseMove");
        }
    }
}
