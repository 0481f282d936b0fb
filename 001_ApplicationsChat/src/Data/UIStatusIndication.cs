namespace Applications.Chat.Data
{
    // notification indicating break in communication with UIService

    public class UIStatusIndication
    {
        /// <summary>
        /// SessionState is a free string; no set of allowed values is defined here.
        /// </summary>
        public string SessionState;
    }
}
