/*
 * Label and value pair; FromColumn builds a resource key, so "MessageIntent" gives
 * {CHAT.R.Column.MessageIntent.Label}.
 */
using DORSANIA.Model;
using System;

namespace Applications.Chat.Models
{
	class PropertyModel
	{
		public object Label
		{
			get;
			set;
		}

		public object Value
		{
			get;
			set;
		}

		public static PropertyModel FromColumn( String colname, Object value )
		{
			return new PropertyModel { Label = new TextResourceModel( "{CHAT.R.Column." + colname + ".Label}" ), Value = value };
		}
		

	} // PropertyModel
} // Applications.Chat.Models
