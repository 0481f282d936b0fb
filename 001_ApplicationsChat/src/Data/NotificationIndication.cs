namespace Applications.Chat.Data
{
    // notification indicating incoming publication

    public class NotificationIndication
    {
        /// <summary>
        /// Both fields start null until the sender of the notification assigns them.
        /// </summary>
        public string Kind;
        public string URI;
    }
}
