/*
 * A bare popup frame whose template presents Content inside a div. Content is protected, so only
 * this class or a subclass can set it.
 */
using CS2JS.Attributes;
using CS2JS.JavaScript.HTML;
using DORSANIA.Attributes;
using DORSANIA.Templates;

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <div class='.'>
            <ContentPresenter Content='{binding element=this,path=Content}' />
        </div>
    ")]
    public partial class PopupControl
        : LayoutControl
    {
        [NotifyProperty]
        protected partial object Content
        {
            get;
            set;
        }

        public PopupControl()
        {
        }
    }
}
