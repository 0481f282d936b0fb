namespace Applications.Chat.Data
{
    // result of WalletCommand.get-status operation

    public class WalletStatusResult
    {
        /// <summary>
        /// Both flags default to false when the status is not filled in.
        /// </summary>
        public bool IsInstalled;                // true if a metabinder is available
        public bool IsAccountAvailable;         // true if a workspace has been allocated
    }
}
