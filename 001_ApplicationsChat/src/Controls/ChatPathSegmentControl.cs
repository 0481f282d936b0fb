/*
 * Renders one segment of a chat path as a clickable name; a click sends a navigate command to that
 * segment's URI.
 */
using DORSANIA.Attributes;
using DORSANIA.Commands;

namespace Applications.Chat.Controls
{
    [ControlTemplate(ControlTags.HTML, @"
        <div class='.' onclick='OnClick'>
            <ContentPresenter Content='{Name}' />
        </div>
    ")]
    internal partial class ChatPathSegmentControl : DORSANIA.LayoutControl
    {

        protected void OnClick()
        {
            // Any data context other than a ChatPathSegment makes the click a no-op.
            var data = DataContext as Data.ChatPathSegment;
            if (data != null)
            {
                SendCommand(new NavigateToDocumentUICommand { DocumentURI = data.URI });
            }
        }
    }
}
