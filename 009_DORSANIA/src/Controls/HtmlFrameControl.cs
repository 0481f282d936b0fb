/*
 * Hosts an iframe whose src follows SourceLocation and whose size follows Width, or else the
 * parent's width. Rendering and Width changes call OnResized, which writes equal width and height
 * attributes, so the frame is square. Rendering and SourceLocation changes call UpdateFrameSource,
 * which sets or removes src and then tries to read the content height and listen for the content
 * window's resize. Exceptions from those two steps, such as the access errors a cross-origin frame
 * raises, are swallowed.
 */
#region Using Directives

using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Attributes;
using DORSANIA.Interfaces;
using DORSANIA.Templates;

#endregion

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <iframe name='frame' />
    ")]
    public partial class HtmlFrameControl : LayoutControl, IControlNotifyResized
    {
        //
        // Public properties ...
        //

        [NotifyProperty] public partial string SourceLocation { get; set; }

        [NotifyProperty] public partial string Width { get; set; }

        //
        // Control implementation ...
        //

        protected override void RenderComplete()
        {
            base.RenderComplete();

            OnResized();

            UpdateFrameSource();
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
            case "SourceLocation":
                UpdateFrameSource();
                break;

            case "Width":
                OnResized();
                break;
            }
        }

        //
        // Frame handling ...
        //

        private void UpdateFrameSource()
        {
            HTMLIFrameElement frame;

            if ((frame = TryGetElement("frame") as HTMLIFrameElement) != null)
            {
                // A null or empty location removes src instead of writing an empty value.
                if (Utility.IsEmptyString(SourceLocation))
                {
                    frame.removeAttribute("src");
                }
                else
                {
                    frame.setAttribute("src", SourceLocation);
                }

                // Reading contentWindow.document throws for cross-origin content; the empty catch
                // keeps that from stopping the update, and the height is used only for tracing.
                try
                {
                    Trace("cw = " + frame.contentWindow.document.body.scrollHeight);
                }
                catch
                {
                }

                try
                {
                    frame.contentWindow.addEventListener("resize", () => OnResizeContent());
                }
                catch
                {
                }
            }
        }

        private void OnResizeContent()
        {
            HTMLIFrameElement frame;

            if ((frame = TryGetElement("frame") as HTMLIFrameElement) != null)
            {
                // Only logs the scroll height of the content body.
                Trace("@OnResizeContent: " + frame.contentWindow.document.body.scrollHeight);
            }
        }

        public void OnResized()
        {
            HTMLIFrameElement frame;

            // Requires both the frame and a Parent; the Parent is cast to HTMLElement so its
            // clientWidth can be read.
            if (((frame = TryGetElement("frame") as HTMLIFrameElement) != null) && (Parent != null))
            {
                string width, height;

                // Width is used verbatim when it is set; otherwise the parent's clientWidth is
                // used. For example, a width of 640 gives "640", and since height copies it, the
                // frame is 640 by 640.
                width = !Utility.IsEmptyString(Width) ? Width : ((HTMLElement)Parent).clientWidth.ToString();
                height = width;

                frame.setAttribute("width", width);
                frame.setAttribute("seamless", "");
                frame.setAttribute("height", height);
                frame.setAttribute("frameborder", "0");

                Trace("@OnResized (" + width + ", " + height + ")");
            }
        }
    }
}
