namespace Applications.Chat.Data
{
    // container for a security operator command

    public class SecurityCommand
    {
        public string Action;
        public string LogicalPath;
        /// <summary>
        /// Password and TransferCode are secrets held in plain strings.
        /// </summary>
        public string Password;
        public string TransferCode;
        public string UserName;
    }
}
