/*
 * Shows the page at the bound URI in a full-size iframe whose onload event calls OnFrameLoad.
 */
using QUASADEX.UI.Controls.Abstract;
using DORSANIA.Attributes;
using CS2JS.JavaScript.HTML;
using DORSANIA.Templates;
using DORSANIA;

namespace Applications.Chat.Controls
{
    [ControlTemplate(
    @"
        <section>
            <iframe name='frame' onload='OnFrameLoad' class='ContentIFrameFull' src='{URI}' />
        </section>
    ")]
    partial class FrameContentControl : InteractiveControl
    {
        protected void OnFrameLoad()
        {
            // The lookup uses the name 'frame' from the template, so both must change together.
            HTMLIFrameElement frame = (HTMLIFrameElement)this.TryGetElement("frame");
        }
    }
}
