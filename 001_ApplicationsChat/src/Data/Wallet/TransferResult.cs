namespace Applications.Chat.Data.Wallet
{
    // result of issuing a new cash transfer

    public class TransferResult
    {
        public string BlockKey;
        public string Coin;
        /// <summary>
        /// All three strings stay null until the issuing step fills them.
        /// </summary>
        public string TransferText;

    }
}
