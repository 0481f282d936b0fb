/*
 * Loads the properties of one file through a ChatReadCommand that asks for a "file-properties"
 * result for the logical path in URI. A FileProperties reply is stored as the received record, and
 * any other reply goes to the base handling. Saving throws, so the model is read-only.
 */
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
using Applications.Chat.Controls;
using Applications.Chat.Models.Abstract;

namespace Applications.Chat.Models
{
	partial class FilePropertiesModel : PropertiesModel
	{
		/// <summary>
		/// Gets the URI that is used to read the file properties.
		/// </summary>
		[NotifyProperty] 
		public partial string URI { get; set; }

		protected override System.Type RecordType 
		{
			get { return typeof(FileProperties); }
		}

		protected override bool HasInstanceKey 
		{ 
			get { return true; } 
		}

		protected override object CreateLoadCommand()
		{
			// URI is passed as LogicalPath, so it must be set before loading starts.
			return new ChatReadCommand()
			{
				LogicalPath = URI,
				ResultRequested = "file-properties"
			};
		}

		/// <summary>
		/// Saving is not offered for file properties.
		/// </summary>
		protected override object CreateSaveCommand(bool creating)
		{
			throw new NotSupportedException();
		}

		protected override bool OnResultLoad(object argument)
		{
			bool result;

			// Only a FileProperties instance becomes the record, and anything else, such as an
			// error result, takes the base path.
			if (argument is FileProperties)
			{
				result = SetRecordReceived(argument);
			}
			else 
			{
				result = base.OnResultLoad(argument);
			}

	     	return result;
		}

	}
}
