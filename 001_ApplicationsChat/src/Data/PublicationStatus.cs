/*
 * Records a publication's time, repository URI, and its anchor and content keys.
 */
namespace Applications.Chat.Data
{
    public class PublicationStatus
    {
        public string PublicationTimeRT;
        public string RepositoryURI;
        public string AnchorKey20;
        public string ContentKey20;
    }
}
