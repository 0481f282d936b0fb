namespace Applications.Chat.Data.Wallet.Abstract
{
    /// <summary>
    /// Base class for a transfer report
    /// </summary>
    public abstract class WalletTransferForwardReport: WalletElement
    {

        /// <summary>
        /// Abstract, so reports are created only through subclasses such as WalletTransferReport.
        /// </summary>
        public WalletTransferForwardReport() { }
    }
}
