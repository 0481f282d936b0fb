namespace Applications.Chat.Data
{
    /// <summary>
    /// Container for metadata about a file that was uploaded and
    /// destined for embedding in the DOM.
    /// </summary>
    public class FileUploadResult
    {
        /// <summary>
        /// Each upload yields one of these records, and FileUploadResultCollection.Files gathers
        /// them for GetRecords.
        /// </summary>
        public string WorkspaceURI;             // workspace allocated for resource
        public string EmbeddingTemplate;        // handlebars template for embedding resource
        public string DisplayName;              // display name for managing the upload
        public string Description;              // description for managing the upload
        public string IconRID;                  // icon for display (when URI is not an image)
    }
}
