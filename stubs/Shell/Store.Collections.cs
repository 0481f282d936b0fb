// Stands in for the collection manager of the shell's app "chat": the templates collections are
// made from, and what each collection keeps beside its status (Store.Collections, by URI).
using System.Collections.Generic;

namespace DORLERIA.Shell
{
    /// <summary>
    /// The settings of a collection that its status does not carry.
    /// </summary>
    public class CollectionRecord
    {
        public string Owner;
        public string Repository;
        public string Keywords;
    }

    public partial class Store
    {
        [WorkspaceActions("root")]
        public const string CollectionRootActions = "CollectionCreate;RepositoryListing;RepositoryConnect";
        [WorkspaceActions("collection")]
        public const string CollectionPageActions = "EditCollection;CollectionUnMount";

        public readonly List<string> CollectionTemplates = new List<string> { "ChatConversation", "Notes", "SharedFolder" };
        /// <summary>Collection settings by collection URI.</summary>
        public readonly Dictionary<string, CollectionRecord> CollectionRecords = new Dictionary<string, CollectionRecord>();
    }
}
