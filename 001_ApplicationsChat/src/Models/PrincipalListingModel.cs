/*
 * Lists security principals. The read request is a ChatStatusCommand with action principal-listing
 * and the records are SecurityStatusResult.
 */
#pragma warning disable 435, 436

using Applications.Chat.Models.Abstract;
using DORSANIA;
using System;
using DORSANIA.Model;

namespace Applications.Chat.Models
{
	class PrincipalListingModel : ChatListingModel
	{
		protected override Type RecordType
		{
			get { return typeof( DORLERIA.Security.Data.SecurityStatusResult ); }
		}

		public PrincipalListingModel()
		{
			this.Header = new TextResourceModel( "{CHAT.R.Command.PrincipalList.Header}" );
		} // PrincipalListingModel

		protected override object CreateReadRequest()
		{
			var req = new Applications.Chat.Data.ChatStatusCommand();
			req.Action = "principal-listing";
			
			return req;
		} // CreateReadRequest

		/// <summary>
		/// A SecurityStatusResult item maps to its WorkspaceURI; any other item type falls back to
		/// the base listing's URI.
		/// </summary>
		public override string GetItemURI( object usercontext )
		{
			string rv;

			var userrec = usercontext as DORLERIA.Security.Data.SecurityStatusResult;
			if (userrec != null)
			{
				rv = userrec.WorkspaceURI;
			}
			else
			{
				rv = base.GetItemURI( usercontext );
			}
			return rv;
		} // GetItemURI
		
	} // PrincipalListingModel
} // Applications.Chat.Models
