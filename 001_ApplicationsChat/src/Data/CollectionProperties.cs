/*
 * Plain holder for the file, connection and cache locations of a collection.
 */
namespace Applications.Chat.Data
{
    // properties displayed for a collection

    public class CollectionProperties
    {
        public string FileName;
        public string ConnectionString;
        public string ContainerFile;
        public string LocalCacheDirectory;
    }

}
