using Applications.Chat.Data.Wallet;

namespace Applications.Chat.Models
{
    /// <summary>
    /// Simple model to show text (transfer) which can optionally
    /// be in format &lt;URL&gt;TheRealSendToString&lt;/URL&gt;  (see
    /// ChatExtension.GetSendToString)
    /// </summary>
    class TransferTextModel
    {
        /// <summary>
        /// Stores the status as given; null is not rejected.
        /// </summary>
        public TransferTextModel(TransferStatus status)
        {
            Status = status;
        }

        public TransferStatus Status { get; }
    }
}
