using System;
using CS2JS;
using CS2JS.JavaScript;
using CS2JS.JavaScript.Browser;
using CS2JS.JavaScript.HTML;
using CS2JS.DotNet;
using CS2JS.Attributes;
using QUASADEX;
using QUASADEX.Commands;
using Applications.Chat.Data;
using QUASADEX.UI.Controls;
using QUASADEX.UI.Models.Abstract;
using QUASADEX.UI;

namespace Applications.Chat.Models
{
	/// <summary>
	/// Upload flow: Editing until files are chosen, Sending posts them, then Completed or Failed.
	/// </summary>
	partial class FileUploadModel : InteractiveStatefulModel
	{
        /// <summary>
        /// A reference to the actual system file input.
        /// Note that the FileList is part of the input field.
        /// </summary>
        [NotifyProperty] 
        public partial FileList Files { get; set; }

		/// <summary>
		/// The optional embedding mode, sent with the upload request.
		/// </summary>
		public string EmbeddingMode { get; set; }

		/// <summary>
		/// A relative URI that optionally (if specified) is combined with both the 
		/// applications constant upload path ("/@/uploads/") and the given
		/// function URI (depending on the embedding mode),
		/// where embedding mode e.g. is used to create a folder hierarchy that uses
		/// the given embedding mode as base folder.
		/// Note that this property only makes sense if EmbeddingMode is set.
		/// </summary>
		public string RelativeURI { get; set; }
		
		/// <summary>
		/// The command result of a successful upload.
		/// </summary>
		public CommandResult Response { get; private set; }

		/// <summary>
		/// Triggers the OnCompleted event, where the event handlers
		/// may access the Response property and any potential user
		/// interaction (e.g. model activation) is completed.
		/// </summary>
		public event EventHandler OnCompleted;

		class Editing : StateBase
		{
		}

		class Sending : StateBase
		{
		}

		class Completed : StateBase
		{
		}

		class Failed : StateBase
		{
		}

		public FileUploadModel()
		{
	        Template = "working";
			// Default target; it is used as the request URL unchanged.
			RelativeURI = "/@/uploads";
		}

		protected override void EnterState(InteractiveStatefulModel.StateBase snew)
		{
			base.EnterState(snew);

			if (State is Editing)
			{
				Template = "editing";
			}
			else if (State is Sending)
			{
				Template = "working";
				Start();
			}
			else if (State is Failed)
			{
				Template = "failed";
			}
			else if (State is Completed)
			{
				Template = "completed";
				// Handlers run after Response has been set by OnCallStateChanged.
				TriggerOnCompleted();
			}
		}

		private void TriggerOnCompleted()
		{
			if (OnCompleted != null)
			{
				OnCompleted(this, null);
			}
		}

		/// <summary>
		/// Only Editing can be effectuated; no retry is offered from Failed or Completed.
		/// </summary>
		protected override bool OnEffectuate()
		{
			var effectuated = false;

			if (State is Editing)
			{
				SetState(new Sending());
				effectuated = true;
			}

			return effectuated;
		}

		protected override void OnControlAttached()
		{
			base.OnControlAttached();

			if (State is Initial)
			{
				SetState(new Editing());
			}
		}

		protected override void OnPropertyChanged(string name)
		{
			base.OnPropertyChanged(name);

			if (name == "Files")
			{
				OnFilesChanged();
			}
		}

		private void OnFilesChanged()
		{
			if (Files != null)
			{
				// Allows sending only with at least one file; a null or empty list blocks it.
				CanEffectuate = 0 < Files.length;
			}
			else
			{
				CanEffectuate = false;
			}
		}

		public bool Start()
		{
			bool result = false;

			var fd = new FormData();
			var files = Files;

			try
			{
		        // queue all selected files ...

				long size = 0;

				for (int i = 0; i < files.length; i++)
				{
					var file = files[i];
					Trace("queueing upload " + file);
					// Each file goes under its own name as the field key, so two files with the
					// same name give two fields with that key.
					fd.append(file.name, file, file.name);
					size += file.size;
				}
		        
	       		Trace($"uploading {size} bytes ...");

				// initiate the upload request ...

				var request = Utility.CreateXMLHttpRequest();

				request.open(
					"POST", 
					RelativeURI, 
					true
					);

				if (EmbeddingMode != null)
				{
					request.setRequestHeader("X-UploadMode", EmbeddingMode);
				}

				// The handler fires on every ready-state change; it only acts once the request is
				// DONE.
				request.addEventListener("readystatechange", new Action(() => OnCallStateChanged(request)));

				request.send(fd);
				// True only means the request was sent; the result comes through the state change.
				result = true;

			}
			catch (Exception exc)
			{
				// An initiation failure is only logged; the model stays in Sending with the
				// "working" template.
				Warning("W4388-03: [UploadModel] request initiation error: " + exc);
			}

			return result;
		}

		private void OnCallStateChanged(XMLHttpRequest request)
		{
			Trace("result "+request.readyState+", "+request.status);

			if (request.readyState == XMLHttpReadyState.DONE)
			{
				// Any status other than 200, including other 2xx codes, fails the upload.
				if (request.status == 200)
				{
					Response = 
						JsonCommandSerializer.Deserialize(request.responseText) 
							as CommandResult;
					SetState(new Completed());
				}
				else 
				{
					Error = new UIErrorInfo("E2403-12: file upload failed status (" + request.status + ").");
					SetState(new Failed());
				}
			}
		}
	}
}
