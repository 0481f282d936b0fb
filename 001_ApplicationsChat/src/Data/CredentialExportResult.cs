namespace Applications.Chat.Data
{
    // Result of a SecurityCommand.export-credential operation

    public class CredentialExportResult
    {
        /// <summary>
        /// This holds a secret, so keep it out of logs and displays.
        /// </summary>
        public string TransferCode;                 // user-chosen "strong" password
        public string RepositoryLocation;           // location of exported archive repository

    }
}
