/*
 * Lists the contacts under URI by sending a contact-listing read, with ContactRecord as the row
 * type. GetItemURI maps a contact row to its WorkspaceURI and leaves any other item to the base.
 */
using System;
using CS2JS.JavaScript;
using CS2JS.Attributes;
using QUASADEX.UI.Models.Abstract;
using Applications.Chat;
using Applications.Chat.Data;
using Applications.Chat.Models.Abstract;

namespace Applications.Chat.Models
{
    partial class ContactListingModel
        : ChatListingModel
    {
        protected override Type RecordType
        {
            get
            {
                return typeof(ContactRecord);
            }
        }




        [NotifyProperty]
        public partial String URI { get; set; }




        protected override Object CreateReadRequest()
        {
            return new ChatReadCommand { LogicalPath = URI , ResultRequested = "contact-listing" };
        }

        /// <summary>
        /// A contact's item URI is its workspace, not the listing path.
        /// </summary>
        public override string GetItemURI(object usercontext)
        {
            string rc;
            var contact = usercontext as ContactRecord;
            if (contact != null)
            {
                rc = contact.WorkspaceURI;
            }
            else
            {
                rc = base.GetItemURI(usercontext);
            }
            return rc;
        }
    }
}
