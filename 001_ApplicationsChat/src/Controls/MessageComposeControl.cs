/*
 * Builds the message compose form from the templates declared on the class and routes file
 * attachment through a hidden file input. An attachment-add command makes ExecuteCommand click
 * that input, which opens the browser's file picker. When the user picks files, the input's change
 * handler OnUploadInputChanged passes them to the bound MessageComposeModel. After an upload
 * completes, OnUploadCompleted empties the input so it can be used again. All three steps find the
 * input by its name "uploadinput", so they depend on the "editing" template having been rendered.
 */
using System;

using DORLERIA.Publications.Data;

using Applications.Chat.Models;
using Applications.Chat.Commands;

using DORSANIA;
using DORSANIA.Attributes;

using CS2JS.JavaScript.HTML;

namespace Applications.Chat.Controls
{
    // The "editing" template binds every field to the MessageComposeModel data context. Its file
    // input is hidden and named "uploadinput", which is the name the methods below look up. Its
    // onchange handler is OnUploadInputChanged, so renaming either side breaks the attachment
    // flow.
    [DataTemplate(typeof(PublicationReference), @"
        <span class='PublicationReference'>
            <span class='HorizontalContainer'>
                <span class='PublicationRelation'>
                    <ContentPresenter Content='{Relation}' />
                </span>
                <span>
                    <ContentPresenter Content='{PublicationIdentifier}' />
                </span>
            </span>
        </span>
    ")]
    [DataTemplate(typeof(MessageRecipientsModel), typeof(ParticipantsCollectionControl))]
    [ControlTemplate("editing", @"
        <div class='.'>
            <table class='ListingTable'>
                <tr>
                    <td>
                        Sender
                    </td>
                    <td>
                        <ContentPresenter Content='{Sender}'  />
                    </td>
                </tr>
                <tr>
                    <td>
                        Recipients
                    </td>
                    <td>
                        <ContentPresenter Content='{RecipientSelector}' />
                    </td>
                </tr>
                <tr>
                    <td>
                    </td>
                    <td>
                        <ContentPresenter Content='{Recipients}' />
                    </td>
                </tr>
                <tr>
                    <td>
                        Subject
                    </td>
                    <td>
                        <TextInputControl Text='{DisplayName}' />
                    </td>
                </tr>
                <tr>
                    <td>
                        References
                    </td>
                    <td>
                        <ItemsControl ItemsSource='{References}' />
                    </td>
                </tr>
                <tr>
                    <td>
                        <div class='HorizontalContainer'>
                            <span>Attachments</span>
                            <span>
                                <input type='file' name='uploadinput' style='display: none;'
                                    onchange='OnUploadInputChanged' />
                            </span>
                            <div class='ActionButtonContainer'>
                                <ItemsControl ItemsSource='{AttachmentActions}' />
                            </div>
                        </div>
                    </td>
                </tr>
                <tr>
                    <td colspan='2'>
                        <ItemsControl ItemsSource='{Attachments}' />
                    </td>
                </tr>
            </table>
            <p class='EditControlContainer'>
                <ChatHtmlEditControl name='editor'
                    ClassName='ChatContentEditControl'
                    Content='{Content}' />
            </p>
            <p>
                <ContentPresenter Content='{PreviousMessage}' />
            </p>
        </div>
    ")]
    partial class MessageComposeControl : ChatEditControl
    {
        public MessageComposeControl()
        {
            Verbose = true;
        }

        // Handles only the attachment-add command, and only while the data context is a
        // MessageComposeModel. Any other command, or the same command under a different data
        // context, falls through to the base class.
        protected override bool ExecuteCommand(object command, object parameter)
        {
            bool r = false;

            MessageComposeModel messageCompose =
                DataContext as MessageComposeModel;

            if (messageCompose != null)
            {
                ChatMessageAttachmentAddUICommand addFile =
                    command as ChatMessageAttachmentAddUICommand;

                if (addFile != null)
                {
                    Warning("R4626-04: TODO: upload file dialog ...");

                    OnOpenAttachmentDialog();

                    // Setting r marks the command as handled, so the base class does not process
                    // it a second time.
                    r = true;
                }
            }

            if (!r)
            {

                r = base.ExecuteCommand(command, parameter);
            }

            return r;
        }

        // The input is display:none, so it cannot be clicked directly; calling click() from code
        // opens the file picker instead. If the template is not rendered, TryGetElement returns
        // null and nothing happens.
        private bool OnOpenAttachmentDialog()
        {
            bool r = false;

            HTMLElement inputElement = (HTMLElement)TryGetElement("uploadinput");

            if (inputElement != null)
            {
                inputElement.click();
            }

            return r;
        }

        protected void OnUploadInputChanged()
        {
            FileList fileList;

            // This runs from the template's onchange binding, after the user has closed the picker
            // with a new selection.
            HTMLFileInputElement inputElement = (HTMLFileInputElement)TryGetElement("uploadinput");

            if (inputElement != null)
            {
                Trace("M4626-05: upload changed " + inputElement.files.length + " file(s) now.");

                fileList = inputElement.files;

                MessageComposeModel messageCompose =
                    DataContext as MessageComposeModel;

                if (messageCompose != null)
                {
                    // Selected files go through the same model entry point that pasted files use,
                    // so attachments are handled in one path.
                    messageCompose.OnPasteFiles(fileList, null);
                }
            }
        }

        // The base handling runs first, then the input's value is cleared. Browsers fire change
        // only when the selection differs, so without the reset, choosing the same file again
        // would not trigger OnUploadInputChanged.
        protected override void OnUploadCompleted(object sender, EventArgs args)
        {
            base.OnUploadCompleted(sender, args);

            HTMLFileInputElement inputElement =
                (HTMLFileInputElement)TryGetElement("uploadinput");

            if (inputElement != null)
            {
                inputElement.value = "";
            }
        }
    }
}
