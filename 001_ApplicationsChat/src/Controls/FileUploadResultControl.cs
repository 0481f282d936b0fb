/*
 * Renders an uploaded file's result either as a default row with its icon and display name, or
 * through a named embedding template taken from the data item, such as "image-embedding" for an
 * img or "uri-embedding" for a link. When the data context isn't a FileUploadResult or the named
 * template isn't found, selection goes to the base class.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using DORSANIA.Attributes;
using DORSANIA.Templates;
using DORSANIA.Extensions;
using DORSANIA;
using QUASADEX.UI.Controls.Abstract;
using CS2JS.JavaScript.HTML;
using Applications.Chat.Data;

namespace Applications.Chat.Controls
{
    [ControlTemplate(
    @"
        <div class='FileUploadResult HorizontalContainer'>
            <span>
                <HtmlContentControl Content='{IconRID}' />
            </span>
            <span>
                <ContentPresenter Content='{DisplayName}' />
            </span>
        </div>
    ")]
    [ControlTemplate("image-embedding", @"
        <img src='{WorkspaceURI}' />
    ")]
    [ControlTemplate("uri-embedding",
    @"
        <a href='{WorkspaceURI}'>
            <ContentPresenter Content='{DisplayName}' />
        </a>
    ")]
    public partial class FileUploadResultControl : LayoutControl
    {
        protected override ControlTemplate SelectControlTemplate()
        {
            ControlTemplate template = null;

            FileUploadResult uploadResult = this.DataContext as FileUploadResult;
            if (uploadResult != null)
            {
                // The value of EmbeddingTemplate must match a template name declared in the
                // attributes above, for example "image-embedding".
                template = this.Dictionary.LookupControlTemplate(uploadResult.EmbeddingTemplate);
                if (template == null)
                {
                    // A missing template only logs a warning, so rendering still goes ahead with
                    // the fallback below.
                    Warning("W4389-17: control template " + uploadResult.EmbeddingTemplate + " was not found.");
                }
            }

            // This covers both a wrong data context type and a failed lookup.
            if (template == null)
            {
                template = base.SelectControlTemplate();
            }
            
            return template;
        }
    }
}
