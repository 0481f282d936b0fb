/*
 * Listing over an IRecordSource given at construction. The record type comes from the source, and
 * a read fills items straight from it, returning no request object. Source must be non-null for
 * RecordType to work.
 */
using QUASADEX.Interfaces;
using Applications.Chat.Models.Abstract;
using QUASADEX.Commands.Database;
using QUASADEX.Commands.Workspace;
using DORSANIA;
using DORSANIA.Model;
using System;

namespace Applications.Chat.Models
{
	class RecordSetViewModel : ChatListingModel
	{
		public IRecordSource Source
		{
			get;
			private set;
		}

		protected override Type RecordType
		{
			get { return this.Source.GetRecordType(); }
		}
		
		public RecordSetViewModel( IRecordSource source )
		{
			Source = source;
		}

		protected override object CreateReadRequest()
		{
			this.SetItems( this.Source );
			return null;
		}

	} // RecordSetViewModel

	
} // Applications.Chat.Models
