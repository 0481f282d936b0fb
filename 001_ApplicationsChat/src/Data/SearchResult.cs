/*
 * One search hit: the result URI, the subject it belongs to, its kind and icon, its title and
 * author, plus full publication properties and row actions.
 */
using System.Collections.Generic;
using Common;


namespace Applications.Chat.Data
{
    /// <summary>
    /// Contains a single search result.
    /// </summary>
    public class SearchResult
    {
        public string Author;
        public string SearchResultURI;
        public string SubjectURI;
        public string PublicationKind;
        public string KindIconRID;
        public string LogoURI;
        public string Title;
        public PublicationProperties Properties;
        public List<object> Actions;
    }
}
