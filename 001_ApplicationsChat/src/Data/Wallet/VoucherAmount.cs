namespace Applications.Chat.Data.Wallet
{
    // representation of a voucher account amount

    public class VoucherAmount
    {
        /// <summary>
        /// The amount is kept as text together with its unit; no numeric value is stored.
        /// </summary>
        public string AmountText;
        public string Unit;
    }
}
