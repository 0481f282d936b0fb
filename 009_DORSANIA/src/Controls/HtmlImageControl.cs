/*
 * Shows an image whose src and width follow properties, with a ContentPresenter before it that is
 * bound to the protected Affix. Affix holds Placeholder while no source is set. UpdateImageSource
 * runs after rendering and whenever SourceLocation, Width or Placeholder changes.
 */
using CS2JS.Attributes;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA.Attributes;
using DORSANIA.Templates;

namespace DORSANIA.Controls
{
    [ControlTemplate(@"
        <span>
            <ContentPresenter Content='{binding element=this,path=Affix}' />
        </span>
        <span>
            <img name='image' />
        </span>
    ")]
    public partial class HtmlImageControl : LayoutControl
    {
        //
        // Public properties ...
        //

        [NotifyProperty] public partial string SourceLocation { get; set; }
        [NotifyProperty] public partial string Title { get; set; }
        [NotifyProperty] public partial string Width { get; set; }
        [NotifyProperty] public partial object Placeholder { get; set; }

        [NotifyProperty] protected partial object Affix { get; set; }

        //
        // Construction ...
        //

        public HtmlImageControl()
        {
            // Placeholder starts out explicitly null, so the affix is empty until one is assigned.
            Placeholder = null;
        }

        //
        // Control implementation ...
        //

        protected override void RenderComplete()
        {
            base.RenderComplete();

            UpdateImageSource();
        }

        protected override void OnPropertyChanged(string name)
        {
            base.OnPropertyChanged(name);

            switch (name)
            {
            case "SourceLocation":
                UpdateImageSource();
                break;

            case "Width":
                UpdateImageSource();
                break;

            case "Placeholder":
                UpdateImageSource();
                break;
            }
        }

        //
        // Image handling ...
        //

        private void UpdateImageSource()
        {
            Element image;

            if ((image = TryGetElement("image")) != null)
            {
                // Only a non-null Width is written, so an earlier width attribute stays in place
                // after Width becomes null.
                if (Width != null)
                {
                    image.setAttribute("width", Width);
                }

                // The test is for null only: an empty string still writes src and clears the
                // placeholder.
                if (SourceLocation != null)
                {
                    image.setAttribute("src", SourceLocation);
                    // Affix is kept in step with the source: empty while an image is set, and
                    // equal to Placeholder otherwise.
                    Affix = null;
                }
                else
                {
                    image.removeAttribute("src");
                    Affix = Placeholder;
                }
            }
        }
    }
}
