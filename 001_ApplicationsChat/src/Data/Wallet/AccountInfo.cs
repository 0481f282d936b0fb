/*
 * Describes one voucher account for listing: its label, URI, scheme, owner, balance and
 * disposition. Each is exposed as a column, and the label, balance, owner and disposition text are
 * the key columns.
 */
using System.Collections.Generic;
using Common;


namespace Applications.Chat.Data.Wallet
{
    /// <summary>
    /// Collection of voucher/account metadata
    /// </summary>
    public class AccountInfo
    {
        [ColumnDescriptor("account-label", IsKey = true, ColumnWidth = "150px")] public string AccountLabel;
        [ColumnDescriptor("uri")] public string AccountURI;
        [ColumnDescriptor("actions", IsRowCommand = true, ColumnWidth = "22px", RowCommandOrder = -10)] public List<object> Actions;
        [ColumnDescriptor] public string FileName;
        [ColumnDescriptor] public string ErrorMessage;
        [ColumnDescriptor("uri")] public string SchemeURI;
        [ColumnDescriptor("text-resource")] public string SchemeHeaderRID;
        [ColumnDescriptor(Classes = "right", IsKey = true, RowCommandOrder = 999)] public VoucherAmount Balance;
        [ColumnDescriptor("contact-view", IsKey = true)] public string OwnerUPN;
        [ColumnDescriptor] public AccountDisposition Disposition;
        [ColumnDescriptor("text-resource", IsKey = true)] public string DispositionRID;
        [ColumnDescriptor] public string VoucherKind;
        /// <summary>
        /// Clone is a shallow MemberwiseClone, so the copy shares the same Actions list and Balance
        /// object, and changes made to those through one instance show in the other.
        /// </summary>
        internal AccountInfo Clone() => (AccountInfo)MemberwiseClone();


    }
}
