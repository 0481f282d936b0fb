/*
 * Lets the user compose a chat message in a rich editor, with optional keyword and comment-on
 * fields, and upload files through icon buttons that open hidden file inputs. Picked files, and
 * files carried by a FileUploadTrigger command, go to the ChatEditModel's OnPasteFiles. When the
 * model raises UploadCompleted, each FileUploadResult in the response is either rendered inline at
 * the editor's selection or appended to the model's Attachments, which the ItemsControl shows
 * through FileUploadResultControl. The UploadCompleted handler is attached only when DataContext
 * is set to a ChatEditModel, so results from a model set any other way are not seen here.
 */
using System;
using QUASADEX.Commands;
using QUASADEX.UI.Controls.Abstract;
using CS2JS.JavaScript;
using CS2JS.JavaScript.HTML;
using DORSANIA;
using DORSANIA.Attributes;
using DORSANIA.Commands;
using DORSANIA.Controls;
using DORSANIA.Extensions;
using DORSANIA.Templates;
using Applications.Chat.Data;
using Applications.Chat.Models;
using Applications.Chat.Models.Abstract;
using IResourceDictionary = DORSANIA.IResourceDictionary;
using static CS2JS.JavaScript.RTE;

namespace Applications.Chat.Controls
{

#pragma warning disable 1591 // prevent compiler warning: Missing XML comment for publicly visible type or member

	[ControlTemplate ("editing", @"
        <div class='.'>
            <div class='DiagnosticContainer' style='display: none'>
                <div>
                    <span>ContainerURI: </span>
                    <span><ContentPresenter Content='{ContainerURI}' /></span>
                </div>
            </div>
            <table class='ListingTable' isvisible='{IsPosting}'>
                <tr>
                    <td>
                        Keywords
                    </td>
                    <td>
                        <TextInputControl Text='{Keywords}' />
                    </td>
                </tr>
                <tr>
                    <td>
                        Comment on
                    </td>
                    <td>
                        <TextInputControl Text='{CommentOnURI}' />
                    </td>
                </tr>
            </table>
            <div class='HorizontalContainer'>
                <span class='ActionCommandButton ActionButtonIcon ActionButtonEnabled'
                      onclick='OnUploadAttachmentTrigger'>
                    {CHAT.R.Command.MessageAttachmentAdd.Icon}
                </span>
                <input type='file'
                       style='display: none'
                       name='upload-attachment'
                       onchange='OnUploadAttachmentChange'
                       multiple='1' />

                <span class='ActionCommandButton ActionButtonIcon ActionButtonEnabled'
                      onmousedown='OnUploadImageMouseDown'
                      onclick='OnUploadImageTrigger'>
                    {CHAT.R.Command.ImageUpload.Icon}
                </span>
                <input type='file'
                       style='display: none'
                       name='upload-image'
                       onchange='OnUploadImageChange'
                       accept='image/*'
                       capture='user' />
            </div>
            <div class='EditControlContainer'>
                <ChatHtmlEditControl name='editor'
                    ClassName='ChatContentEditControl'
                    Content='{Content}' />
            </div>
            <div>
                <ItemsControl ItemsSource='{Attachments}' />
            </div>
        </div>
    ")]
	[ControlTemplate ("working", @"
        <div class='.'>
            {CHAT.R.Working}
        </div>
    ")]
	[ControlTemplate ("failed", @"
        <div class='.'>
            <p>
                <ContentPresenter Content='{Error}' />
            </p>
        </div>
    ")]
	[DataTemplate (typeof(FileUploadResultCollection), @"
        <ItemsControl ItemsSource='{Files}' />
    ")]
	[DataTemplate (typeof(FileUploadResult), typeof(FileUploadResultControl))]
	internal partial class ChatEditControl : InteractiveControl
	{
		public ChatEditControl ()
		{
			Verbose = true;
		}

		protected override void OnPropertyChanged (string name)
		{

			base.OnPropertyChanged (name);

			// Each time the DataContext becomes a ChatEditModel, its UploadCompleted is routed to
			// OnUploadCompleted; a context of any other type is bound without upload handling.
			if (name == "DataContext") {
				var model = this.DataContext as ChatEditModel;
				if (model != null) {
					model.UploadCompleted += OnUploadCompleted;
				}
			}

		}

		protected override void RenderComplete ()
		{
			base.RenderComplete ();
			// Once the template is in place, focus goes to the editor named 'editor' so the user
			// can type at once.
			FocusManager.SetFocus (this.TryGetControl ("editor"));
		}

		// A FileUploadTrigger is handled here, with a null embedding mode, only when a
		// ChatEditModel is present; UploadInitiated reports back whether the model accepted the
		// files. Any other command, a refused upload, or a missing model falls through to the base
		// class.
		protected override bool ExecuteCommand (object command, object parameter)
		{

			var done = false;

			var model = this.DataContext as ChatEditModel;
			if (model != null) {

				var upload = command as FileUploadTrigger;
				if (upload != null) {
					done = model.OnPasteFiles (upload.Files, null);
					upload.UploadInitiated = done;
				}

			}

			if (!done) {
				done = base.ExecuteCommand (command, parameter);
			}

			return done;

		}

		protected void OnUploadAttachmentTrigger ()
		{
			OnUploadTrigger ("upload-attachment");
		}

		protected void OnUploadImageTrigger ()
		{
			OnUploadTrigger ("upload-image");
		}

		// The press keeps the selection in the editor, where the picked image is inserted.
		protected void OnUploadImageMouseDown (MouseEvent e)
		{
			e.preventDefault ();
		}

		// Clicks the named hidden file input from code so the browser opens its file picker; a
		// missing or non-file element is ignored.
		void OnUploadTrigger (string source)
		{
			var element = this.TryGetElement (source) as HTMLFileInputElement;
			if (element != null) {
				element.click ();
			}
		}

		protected void OnUploadAttachmentChange ()
		{
			OnUploadChange ("upload-attachment", "attach");
		}

		protected void OnUploadImageChange ()
		{
			OnUploadChange ("upload-image", "auto");
		}

		// The mode passed on is "attach" for the attachment button and "auto" for the image
		// button. If the picker is cancelled, files is empty and nothing is sent to the model.
		protected void OnUploadChange (string source, string embeddingmode)
		{

			Trace ("@OnUploadInputChange " + source + " ...");

			var element = this.TryGetElement (source) as HTMLFileInputElement;
			var model = this.DataContext as ChatEditModel;

			if (model != null) {
				if (element != null) {
					if (0 < element.files.length) {
						model.OnPasteFiles (element.files, embeddingmode);
					}
				}
			}

		}

		// Only FileUploadResultCollection items are used: each file in them goes to
		// OnUploadFileCompleted in order. Any other item only logs a warning, and a sender that is
		// not a FileUploadModel or has no Response is ignored.
		protected virtual void OnUploadCompleted (object sender, EventArgs e)
		{

			var model = sender as FileUploadModel;

			CommandResult response;
			if (model != null && null != (response = model.Response)) {

				Trace (true, "@OnUploadCompleted ...\n" + Utility.ToJSON (response));

				foreach (var item in response.Items) {

					var collection = item as FileUploadResultCollection;
					if (collection != null) {

						foreach (var record in collection.Files) {
							this.OnUploadFileCompleted (record);
						}

						continue;
					}

					Warning ("W4626-06: upload result [" + item + "] was not used.");

				}
			}

		}

		// A record with an EmbeddingTemplate is tried inline first. If it has none, or
		// InsertInline finds no template, the record is added to the model's Attachments instead.
		// For example, an image whose template is found ends up in the text, while a document
		// without one appears in the attachment list.
		protected virtual void OnUploadFileCompleted (FileUploadResult record)
		{

			var done = false;

			if (record.EmbeddingTemplate != null) {
				done = this.InsertInline (record);
			}

			if (!done) {
				var model = this.DataContext as ChatEditModel;
				if (model != null) {
					model.Attachments.Add (record);
				} else {
					Warning ("W4626-10: file upload result " + record.WorkspaceURI + " was not used.");
				}
			}

		}

		// The template is looked up by the record's runtime type in this control's Dictionary, not
		// taken from EmbeddingTemplate. A new div is inserted at the first range of the document
		// selection, which OnUploadImageMouseDown keeps inside the editor. The record is rendered
		// into it, and the selection is collapsed to its end so typing continues after the
		// inserted content.
		bool InsertInline (object record)
		{

			var done = false;

			// render data specific content ...

			var type = record.GetType ();
			var template = this.Dictionary.LookupDataTemplate (type);

			if (template != null) {

				var content = (HTMLElement)document.createElement ("div");
				var selection = document.getSelection ();
				var range = selection.getRangeAt (0);
				range.insertNode (content);

				Trace ("using template [" + template + "] ...");
				template.Render (record, content);
				selection.collapseToEnd ();
				// The editor passes its text on after key presses only, so it is told of the insert.
				(this.TryGetControl ("editor") as HtmlEditControl)?.UpdateBinding ();

				done = true;

			} else {
				Warning ("R4389-16: template for [" + record + "] not found.");
			}

			return done;

		}

	}
}
