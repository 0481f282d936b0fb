namespace Applications.Chat.Data.Wallet
{
    // description of a voucher unit name

    public class VoucherUnitDescriptor
    {
        /// <summary>
        /// One entry of VoucherUnitCollection.Kinds; both fields start null.
        /// </summary>
        public string Unit;
        public string HeaderRID;
        /// <summary>
        /// The unit under the key name of VoucherKindSelectionModel, which reads its selection by
        /// that name.
        /// </summary>
        public string VoucherKind => Unit;

    }
}
