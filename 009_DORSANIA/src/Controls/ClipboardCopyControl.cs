/*
 * Shows a resource-based copy label and, when clicked, writes Content as text to the browser
 * clipboard. Where navigator.clipboard is unavailable, it logs a warning instead.
 */
using CS2JS.Attributes;
using CS2JS.JavaScript;

using DORSANIA.Attributes;

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <span class='.' onclick='OnClick' >
            {QUASADEX.R.Clipboard.Copy.Button}
        </span>
    ")]
    public partial class ClipboardCopyControl : LayoutControl
    {
        [NotifyProperty]
        public partial string Content { get; set; }

        private void OnClick()
        {
            CS2JS.JavaScript.Browser.Clipboard cb = RTE.navigator.clipboard;
            if (cb != null)
            {
                // writeText returns a promise, which is not awaited here.
                cb.writeText(Content);
            }
            else
            {
                Warning("W2781-06: clipboard object unavailable.");
            }
        }
    }
}
