/*
 * Renders a dialog frame whose template shows Header and Content, plus a cancel image wired to
 * OnCancel. Before rendering, it sets a 600px minimum width on its host element. After rendering,
 * it applies the default content decor to that host. Clicking cancel sends a DialogCloseCommand
 * from the host.
 */
using CS2JS;
using DORSANIA;
using DORSANIA.Commands;
using DORSANIA.Attributes;
using DORSANIA.Extensions;

using DORSANIA.Controls;
using DORSANIA.Styles;

using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;

namespace DORSANIA.Controls.Dialog
{
    /// <summary>
    /// Шаблонное описание для отображения диалоговой формы в модальном виде
    /// 
    /// @category Control
    /// 
    /// </summary>
    [ControlTemplate(@"
        <section name='frame' class='. ShopBorderedPanel'>
            <header>
                <div class='HorizontalContainer'>
                    <span>
                        <HtmlContentControl Content='{binding element=this,path=Header}' />
                    </span>
                    <span class='Spacer' />
                    <img src='Images/cancel.png' height='20px' onclick='OnCancel' style='cursor: pointer' />
                </div>
            </header>
            <div>
                <ContentPresenter Content='{binding element=this,path=Content}' />
            </div>
        </section>
    ")]
    public partial class DialogFrame : LayoutControl
    {
        public object Header { get; set; }
        public object Content { get; set; }

        protected void OnCancel()
        {
            // The command is sent from the host element with a null parameter. A DialogPresenter
            // that receives it clears its node and raises Closed.
            CommandManager.SendRoutedCommand(this.Parent, new DialogCloseCommand(), null); 
        }

        protected override void RenderBegin()
        {
            base.RenderBegin();

            // The cast requires Parent to be an HTMLElement; style.setProperty is reachable only
            // through that type.
            HTMLElement p = (HTMLElement)this.Parent;
            p.style.setProperty("min-width", "600px");
        }

        protected override void Render()
        {
            base.Render();
            ResourceManager.DefaultContentDecor.ApplyTo(this.Parent);
        }
    }
}
