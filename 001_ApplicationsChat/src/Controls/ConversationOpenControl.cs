/*
 * A dialog content control that asks for an optional conversation discriminator. Once its model
 * completes with a MountPath, it navigates to that path and closes the dialog.
 */
using QUASADEX.UI.Controls.Abstract;
using QUASADEX.UI.Models.Abstract;
using Applications.Chat.Models;
using Applications.Chat.Commands;
using Applications.Chat.Controls.Abstract;
using DORSANIA.Attributes;
using DORSANIA.Commands;

namespace Applications.Chat.Controls
{
    [DORSANIA.Attributes.ControlTemplateAttribute("selection",
     @"
        <div class='.'>
            <p>
                Please specify the conversation-discriminator if you want:
            </p>
            <p>
                <TextInputControl Text='{Discriminator}' />
            </p>
        </div>
    ")]
    internal partial class ConversationOpenControl : ChatDialogContentControl
    {
        protected override void OnModelCompleted()
        {
            base.OnModelCompleted();
            // try to navigate to the model's URL (MountPath) ..
            ConversationOpenModel model = DataContext as ConversationOpenModel;
            if (model != null)
            {
                // Without a MountPath nothing is sent and the dialog stays open. Otherwise
                // navigation is sent first, then the close command.
                if (model.MountPath != null)
                {
                    SendCommand(new NavigateToDocumentUICommand(model.MountPath), null);
                    // for the open-dialog that should suffice as a success ..
                    SendCommand(new DialogCloseCommand(), null);
                }
            }
        }
    }
}
