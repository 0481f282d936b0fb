// Stands in for the contacts and publications of the shell's app "chat": the user profiles
// published by identities (Store.Contacts, by UPN), each identity's own contact list, and the
// manifests published for items and contacts.
using System.Collections.Generic;
using System.Linq;

using Applications.Chat.Data;

namespace DORLERIA.Shell
{
    public partial class Store
    {
        [WorkspaceActions("file")]
        public const string PublishActions = "ContentPublish";

        /// <summary>The UPNs each identity added to its contacts, by the identity's UPN.</summary>
        public readonly Dictionary<string, List<string>> ContactLists = new Dictionary<string, List<string>>();
        /// <summary>The manifests published for an item or a contact, by its path.</summary>
        public readonly Dictionary<string, List<ManifestResult>> Manifests = new Dictionary<string, List<ManifestResult>>();

        public List<string> ContactsOf(string upn)
        {
            if (!ContactLists.TryGetValue(upn, out var list))
                ContactLists[upn] = list = new List<string>();
            return list;
        }

        /// <summary>
        /// Whoever published the properties reads them, and so does everyone their access control
        /// names, by UPN or as "public".
        /// </summary>
        public static bool Reads(PublicationProperties p, string reader) =>
            p.Author == reader || p.AccessControl?.Entries?.Any(e => e.UserName == "public" || e.UserName == reader) == true;
    }
}
