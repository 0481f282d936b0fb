using QUASADEX.UI.Controls.Abstract;
using DORSANIA.Attributes;

namespace Applications.Chat.Controls
{
    /// <summary>
    /// The max-width of 100% scales wide images down to fit the section without enlarging small
    /// ones.
    /// </summary>
    [ControlTemplate(
    @"
        <section class='.'>
            <img src='{URI}' style='max-width: 100%' />
        </section>
    ")]
    partial class ImageViewerControl : InteractiveControl
    {
    }
}
