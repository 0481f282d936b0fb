/*
 * Contact picker whose items are ContactModel instances keyed by UPN. Reads go to "@/contacts",
 * listing only the user's identities when OwnedOnly is set and all contacts otherwise, and a
 * lookup appends the UPN to the path. Each ContactRecord in the reply becomes a ContactModel that
 * already holds its record, so no per-contact lookup is sent.
 */
using System;
using DORSANIA;
using CS2JS.Attributes;
using QUASADEX.UI.Models.Abstract;
using Applications.Chat.Data;

namespace Applications.Chat.Models
{
    partial class ContactSelectionModel
        : SelectionModel
    {
        /// <summary>
        ///  Must override to the data member name
        /// </summary>
        public override string KeyPropertyName
        {
            get
            {
                return "UPN";
            }
        }


        public Boolean OwnedOnly { get; set; }


        /// <summary>
        /// A key counts as given whenever UPN is not null, even when it is empty.
        /// </summary>
        protected override bool IsKeySpecified
        {
            get
            {
                return UPN != null;
            }
        }




        [NotifyProperty]
        public partial String UPN { get; set; }

        public ContactSelectionModel()
        {
            IsEnabled = true;
        }




        protected override object CreateReadRequest(bool lookup)
        {
            var read = new ChatReadCommand
            {
                LogicalPath = "@/contacts",
                ResultRequested = OwnedOnly ? "identity-listing" : "contact-listing"
            };

            if (lookup)
            {
                // For a UPN "u" the lookup path becomes "@/contacts/u".
                read.LogicalPath = read.LogicalPath + "/" + UPN;
            }

            return read;
        }


        protected override object ConvertItem(Object item)
        {
            var contact = item as ContactRecord;
            if (contact != null)
            {
                // ApplyRecord right after construction moves the new model from Initial to Loaded,
                // so its later initialization sends no lookup.
                var model = new ContactModel(contact.UPN);

                model.ApplyRecord(contact);

                return model;
            }
            else
            {
                return base.ConvertItem(item);
            }
        }
    }
}
