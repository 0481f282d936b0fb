namespace Applications.Chat.Data.DIGID
{
    /// <summary>Parameters for executing a DIGID flow</summary>
    public class DigidFlowParameters
    {
        /// <summary>Identifier for the selected flow</summary>
        public string Flow;

        /// <summary>Full user name of the user signing in</summary>
        public string UserName;

        /// <summary>URI of the QUASADEX SECURITY SERVICE to use</summary>
        public string ServiceURI;
    }
}
