using System.Collections.Generic;
using QUASADEX.Commands;

namespace Applications.Chat.Data
{
    /// <summary>
    /// Container for a collection of URIs with optional enumeration context.
    /// </summary>
	public class UriCollection : RecordSource<UriItem>
    {
        /// <summary>
        /// Because UriItem is abstract, the entries are subclasses such as RepositoryUri.
        /// </summary>
        public List<UriItem> Items;
        public override IEnumerable<object> GetRecords() => Items;
    }
}
