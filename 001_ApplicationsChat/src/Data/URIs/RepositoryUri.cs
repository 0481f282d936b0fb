namespace Applications.Chat.Data.URIs
{
    /// <summary>
    /// Specialized URI reference for a repository.
    /// </summary>
    public class RepositoryUri : UriItem
    {
    }
}
