namespace Applications.Chat.Data
{
    /// <summary>
	/// Container for arguments for a string search operation.
	/// </summary>
	public class SearchCommand
    {
        /// <summary>
        /// No trimming or validation of the text happens in this record.
        /// </summary>
        public string SearchText;
    }
}
