namespace Applications.Chat.Data.Wallet
{
    // result of receiving a transfer into a new or existing voucher account

    public class ReceiveResult
    {
        /// <summary>
        /// Info is the account that received the transfer, whether new or existing.
        /// </summary>
        public VoucherAmount Amount;
        public AccountInfo Info;
    }
}
