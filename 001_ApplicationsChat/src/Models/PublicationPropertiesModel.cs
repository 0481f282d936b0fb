/*
 * Read-only view of one publication's properties. It loads with a ChatReadCommand asking for
 * properties at WorkspaceURI and takes a PublicationProperties result as the current record;
 * saving throws.
 */
using Applications.Chat.Data;
using Applications.Chat.Models.Abstract;
using QUASADEX.Commands.Database;
using QUASADEX.Commands.Workspace;
using DORSANIA;
using DORSANIA.Model;
using CS2JS;
using System;
using QUASADEX.Interfaces;
using JavaScript = CS2JS.JavaScript;

namespace Applications.Chat.Models
{
	class PublicationPropertiesModel : PropertiesModel
	{
		public String WorkspaceURI
		{
			get;
			set;
		}

		protected override bool HasInstanceKey
		{
			get { return true; }
		}

		protected override Type RecordType
		{
			get { return typeof( Applications.Chat.Data.PublicationProperties ); }
		}
		
		/// <summary>
		/// The uri becomes the logical path of the load command.
		/// </summary>
		public PublicationPropertiesModel( string uri )
		{
			WorkspaceURI = uri;
		}

		/// <summary>
		/// Nothing renders before a record is current; after that, a column renders only when the
		/// property of the same name on Current is non-null.
		/// </summary>
		protected override bool ShouldRenderColumn( ColumnDescriptor c )
		{
			object coldata;

			var rv = false;

			if (this.Current != null)
			{
				coldata = JavaScript.Utility.ReadObjectProperty( this.Current, c.Name );
				if (coldata != null)
				{
					rv = (coldata != null);
				}
			}

			return rv;
		} // ShouldRenderColumn

		protected override Object CreateLoadCommand( )
		{
			var lc = new Applications.Chat.Data.ChatReadCommand();

			lc.ResultRequested = "properties";
			lc.LogicalPath = this.WorkspaceURI;

			return lc;
		} // CreateLoadCommand

		/// <summary>
		/// Saving is not offered for publication properties.
		/// </summary>
		protected override Object CreateSaveCommand(bool creating)
		{
			throw new NotSupportedException();
		}

		/// <summary>
		/// Results of other types go to the base load handling; the return value comes from
		/// SetRecordReceived or the base handler.
		/// </summary>
		protected override bool OnResultLoad( Object result )
		{
			bool rc;

			var result2 = result as PublicationProperties;
			if (result2 != null)
			{
				rc = SetRecordReceived( result2 );
			}
			else
			{
				rc = base.OnResultLoad(result);
			}
			
			return rc;
		}
		
	} // PublicationPropertiesModel
} // Applications.Chat.Models
