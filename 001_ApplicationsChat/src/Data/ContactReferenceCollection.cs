using System.Collections.Generic;
using Common;


namespace Applications.Chat.Data
{
    /// <summary>
    /// Container for a collection of participants
    /// </summary>
    public class ContactReferenceCollection
    {
        public string Role;
        /// <summary>
        /// Members stays null unless assigned, because nothing here creates the list.
        /// </summary>
        public List<ContactReference> Members;

    }
}
