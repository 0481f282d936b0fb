/*
 * Shows arbitrary content in a clickable span; each click routes Command from the parent with a
 * null parameter.
 */
using CS2JS.Attributes;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Controls;

namespace QUASADEX.UI.Controls.Abstract
{
    [ControlTemplate(@"
        <span onclick='OnClick'>
            <ContentPresenter Content='{binding element=this,path=Content}' />
        </span>
    ")]
    public partial class SelectionActionControl : LayoutControl
    {
        [NotifyProperty]
        public partial object Content { get; set; }
        public object Command { get; set; }

        protected void OnClick()
        {
            CommandManager.SendRoutedCommand(Parent, Command, null);
        }
    }
}
