/*
 * Keeps one shared cache of contact models keyed by author name, reached through a lazily created
 * instance; Lookup returns the cached model, or creates, stores and refreshes a new one.
 */
using System.Collections.Generic;
using System.Linq;

using Applications.Chat.Models;

namespace Applications.Chat
{
    internal class ContactManager
    {
        private static ContactManager _instance;
        public static ContactManager Instance
        {
            // The instance is created on the first read, and later reads return that same object.
            get
            {
                if (_instance == null)
                    _instance = new ContactManager();
                return _instance;
            }
        }

        private Dictionary<string, ContactModel> _contacts;

        public ContactManager()
        {
            _contacts = new Dictionary<string, ContactModel>();
        }

        /// <summary>
        /// Fixed at false, so Trace writes nothing.
        /// </summary>
        public bool Verbose
        {
            get { return false; }
        }

        protected void Trace(string m)
        {
            if (Verbose) CS2JS.JavaScript.RTE.console.log("[" + this.ToString() + "] " + m);
        }

        public ContactModel Lookup(string author)
        {
            // Empty author names map to "anonymous", so they all share one cached model.
            if (CS2JS.JavaScript.Utility.IsEmptyString(author))
                author = "anonymous";

            ContactModel c;
            if (!_contacts.TryGetValue(author, out c))
            {
                Trace("M4344-14: creating contact model for '" + author + "' ...");
                c = new ContactModel(author);
                _contacts.Add(author, c);

                // Refresh runs only on the first lookup of a name; later lookups return the cached
                // model without refreshing it.
                c.Refresh();
            }

            return c;
        }
    }
}
