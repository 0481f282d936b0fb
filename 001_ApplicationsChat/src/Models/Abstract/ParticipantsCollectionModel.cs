/*
 * Holds the participants of a chat as contact models, with at most one entry per UPN. Plain UPNs
 * are looked up and added at once. Profile pointers are sent to the server as a contact read, and
 * the contact is added when the returned ContactRecord arrives. GetNames joins the current UPNs
 * into one semicolon-separated string, and removal drops the first contact with a matching UPN.
 */
using CS2JS.JavaScript;
using QUASADEX.UI.Models;
using CS2JS.JavaScript.Browser;
using CS2JS.JavaScript.HTML;
using CS2JS.Attributes;
using CS2JS.DotNet;
using DORSANIA;
using DORSANIA.Controls;
using QUASADEX.UI.Models.Abstract;
using DORSANIA.Model;
using Applications.Chat.Controls;
using DORSANIA.Commands;
using Applications.Chat.Commands;
using Applications.Chat.Controls.Abstract;
using Applications.Chat.Data;

namespace Applications.Chat.Models.Abstract
{
    internal class ParticipantsCollectionModel : InteractiveStatefulModel, IContactCollectionContext
    {
        public ObservableCollection<ContactModel> Contacts
        {
            get;
        }

        public bool IsEmpty
        {
            get
            {
                return 0 == Contacts.Count;
            }
        }

        /// <summary>
        /// Whether an item is removable from the UI.
        /// </summary>
        public bool CanRemove
        {
            get;
            set;
        }


        /// <summary>
        /// Whether an item should navigate to user profile.
        /// </summary>
        public bool ShouldNavigate
        {
            get;
            set;
        }

        public ParticipantsCollectionModel()
        {
            Contacts = new ObservableCollection<ContactModel>();
        }

        /// <summary>
        /// A null upn throws on the prefix check.
        /// </summary>
        public void AddContact(string upn)
        {
            // Profile pointers are resolved on the server; the contact is added when the
            // ContactRecord comes back, and that path also skips duplicates.
            if (upn.StartsWith("dorleria:"))
            {
                // It's a pointer to a profile; we must read it in first
                SendRequest(
                    new ChatReadCommand
                    {
                        LogicalPath = upn,
                        ResultRequested = "contact"
                    }
                );
            }
            else if (!ContainsUserName(upn))
            {
                // Adds whatever model the contact manager returns for the UPN rather than building
                // one here.
                Contacts.Add(ContactManager.Instance.Lookup(upn));
            }
        }

        public void Add(ContactModel contact)
        {
            // Null contacts and UPNs already present are ignored without signalling.
            if (contact != null && !ContainsUserName(contact.UPN))
            {
                Contacts.Add(contact);
            }
        }

        public bool RemoveContact(string upn)
        {
            // Stops at the first match, so at most one contact is removed; returns false when no
            // UPN matches.
            bool r = false;
            foreach (var i in Contacts)
            {
                if (i.UPN == upn)
                {
                    Contacts.Remove(i);
                    r = true;
                    break;
                }
            }
            return r;
        }

        public string GetNames()
        {
            string str = "";
            foreach (var i in Contacts)
            {
                // The separator goes before every name but the first, e.g. a, b and c give
                // "a;b;c"; an empty collection gives "".
                if (0 < str.Length) str += ";";
                str += i.UPN;
            }
            return str;
        }

        protected override void OnResultReceived(object result)
        {
            var cr = result as ContactRecord;
            if (cr != null)
            {
                // The duplicate check happens here because a pointer request was sent without
                // checking the collection first.
                if (!ContainsUserName(cr.UPN)) Contacts.Add(ContactManager.Instance.Lookup(cr.UPN));
            }
            else
            {
                base.OnResultReceived(result);
            }
        }

        private bool ContainsUserName(string upn)
        {
            bool r = false;
            foreach (var item in Contacts)
            {
                // Compares exactly, so UPNs differing only in case count as different contacts.
                r = item.UPN == upn;
                if (r) break;
            }
            return r;
        }

    }
}
