namespace Applications.Chat.Data
{
    // result of resolving a URI against a remote UriInfoService API endpoint

    public class UriInfoResult
    {
        /// <summary>
        /// URI is the address that was resolved; the other fields are metadata returned for it.
        /// </summary>
        public string URI;
        public string SiteName;
        public string SiteURI;
        public string Title;
        public string Description;
        public string ImageURI;
        public string PublicationURI;

    }
}
