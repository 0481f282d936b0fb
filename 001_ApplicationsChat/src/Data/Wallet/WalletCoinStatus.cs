using Applications.Chat.Data.Wallet.Abstract;
using System;


namespace Applications.Chat.Data.Wallet
{
    /// <summary>
    /// Container for result of a coin status query
    /// </summary>
    public class WalletCoinStatus : WalletElement
    {
        public string Coin;
        public TransferDisposition Disposition;
        /// <summary>
        /// Timestamp is a value type and defaults to DateTime.MinValue when not set.
        /// </summary>
        public DateTime Timestamp;
    }

}
