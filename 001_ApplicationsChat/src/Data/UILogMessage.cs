namespace Applications.Chat.Data
{
    // message written to UILog

    public class UILogMessage
    {
        public string Message;                  // formatted as per UIC.Logger
        /// <summary>
        /// Severity is a plain int, so the value must equal the underlying number of the matching
        /// severity.
        /// </summary>
        public int Severity;                    // matches UIC.LogMessageSeverity


    }
}
