/*
 * Shows an attachment as a clickable row with its icon and publication identifier, both read from
 * the bound item's Reference. A click goes to OnClick, which reads the data context as an
 * AttachmentModel and sends a navigation command for that attachment's URI.
 */
using CS2JS.Attributes;
using DORSANIA;
using Applications.Chat.Commands;
using DORSANIA.Commands;
using DORSANIA.Controls;
using DORSANIA.Model;
using DORSANIA.Attributes;
using Applications.Chat.Models;
using Applications.Chat.Data;
using QUASADEX.UI.Controls.Abstract;
using CS2JS.JavaScript.HTML;

namespace Applications.Chat.Controls
{
    [ControlTemplateAttribute(@"
        <div class='.'>
            <div class='HorizontalContainer' onclick='OnClick'>
                <div>
                    <HtmlContentControl Content='{Reference/IconRID}' />
                </div>
                <div class='ActionLink'>
                    <ContentPresenter Content='{Reference/PublicationIdentifier}' />
                </div>
            </div>
        </div>
    ")]
    partial class AttachmentControl : LayoutControl
    {
        protected void OnClick(MouseEvent e)
        {
            var am = DataContext as AttachmentModel;

            // If the data context is null or of another type, the click is ignored.
            if (am != null)
            {
                // The URI is carried inside the command, so no separate argument is passed.
                SendCommand(new NavigateToDocumentUICommand(am.URI), null);
            }
        }
    }
}
