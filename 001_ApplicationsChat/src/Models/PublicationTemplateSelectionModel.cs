/*
 * Selection of publication templates keyed by PublicationType. CreateReadRequest fills the items
 * directly from the PublicationTemplates list and returns no request object.
 */
using QUASADEX.UI.Models.Abstract;
using Applications.Chat.Data;
using QUASADEX.Interfaces;
using QUASADEX.Commands.Database;
using System.Collections.Generic;

namespace Applications.Chat.Models
{
	class PublicationTemplateSelectionModel : SelectionModel
	{
		public override string KeyPropertyName
		{
			get { return "PublicationType"; }
		}
		
		public List<PublicationTemplate> PublicationTemplates
		{
			get;
			set;
		}
		
		protected override object CreateReadRequest(bool lookup)
		{
			this.SetItems( this.PublicationTemplates );
			return null;
		}
		

	} // PublicationTemplateSelectionModel
} // Applications.Chat.Models
