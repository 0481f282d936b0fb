/*
 * Shows a manifest: a header, the manifest's URI in a boxed area, and a list of contents rendered
 * by an ItemsControl. All of it comes from bindings on the data context, with no code-behind
 * logic.
 */
namespace Applications.Chat.Controls
{
    using DORSANIA.Attributes;
    using DORSANIA.Controls;
    using DORSANIA.Interfaces;
    using DORSANIA.Templates;

    using QUASADEX.UI.Controls.Abstract;
    using static DORSANIA.BindingFactory;


    using CS2JS.JavaScript;

    using Applications.Chat.Models;

    [ControlTemplate( @"
        <section class='.'>
            <h1>
                <ContentPresenter Content='{Header}' />
            </h1>
            <div class='URIBox'>
                <ContentPresenter Content='{Manifest/URI}' />
            </div>
            <div>
                <ItemsControl ItemsSource='{Contents}' />
            </div>
        </section>
    " )]

    partial class ManifestControl : InteractiveControl
    {
        /// <summary>
        /// Empty, because everything displayed comes from the template bindings.
        /// </summary>
        public ManifestControl()
        {
        }
    }
}
