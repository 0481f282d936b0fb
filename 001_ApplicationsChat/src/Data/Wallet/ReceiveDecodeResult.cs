using System;


namespace Applications.Chat.Data.Wallet
{
    /// <summary>
    /// Container for result of decoding a token for receipt into a wallet.
    /// </summary>
    public class ReceiveDecodeResult
    {
        public bool CanReceive;
        public byte[] TransferDigest;       
        public VoucherAmount TransactionAmount;
        public string ReferenceText;
        public string SchemeURI;            // URI for voucher scheme
        /// <summary>
        /// The exception is carried as an object instead of being thrown; it is null when unset.
        /// </summary>
        public Exception Error;
    }
}
