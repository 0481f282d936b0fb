/*
 * Table of access control entries with actions, user name, permission and status columns. WithData
 * replaces all rows inside one update and returns the table for chaining; a null collection or
 * null entry list leaves it empty.
 */
#pragma warning disable 0436


using DORSANIA.Model;
using System.Collections.Generic;
using Applications.Chat.Data;

namespace Applications.Chat.Models
{
	class PermissionTable : TableViewModel
	{
		public PermissionTable()
		{
			this.ClassName = "ListingTable";
			this.AddColumn( "Actions", "actions", "20px", "", null );
			this.AddColumn( "UserName", "contact-view", "400px" );
			this.AddColumn( "Permission" );
			this.AddColumn( "Status" );
		}

		public PermissionTable WithData(AccessControlCollection acl )
		{
			List<AccessControlEntry> entries;

			this.BeginUpdate();

			this.Clear();
			if (acl != null && (entries = acl.Entries) != null)
			{
				foreach(var entry in entries)
				{
					this.AddRow( entry );
				}
			}

			this.EndUpdate();
			return this;
		}
		
	} // PermissionTable
} // Applications.Chat.Models
