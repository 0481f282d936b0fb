using System.Collections.Generic;
using QUASADEX.Commands;


namespace Applications.Chat.Data
{
    /// <summary>
    /// Container for collection of search results
    /// </summary>
    public class SearchResultCollection : RecordSource<SearchResult>
    {
        /// <summary>
        /// This list is not part of GetRecords; only Results are enumerated.
        /// </summary>
        public List<string> RepositoryLocations;
        public List<SearchResult> Results;
        public override IEnumerable<object> GetRecords() => Results;
    }
}
