/*
 * State of one transfer: its disposition and expiration date, the amount and reference, the
 * TransferResult with its block key and coin, the account info, and a collection of forward
 * reports.
 */
using System;
using System.Collections.Generic;


namespace Applications.Chat.Data.Wallet
{
    /// <summary>
    /// Container for a transfer status.
    /// </summary>
    public class TransferStatus
    {
        public List<object> Actions;
        public string AccountLabel;
        public TransferDisposition Disposition;
        public DateTime ExpirationDate;
        public WalletReportCollection Forwards;
        public string SchemeHeaderRID;
        public string ReferenceText;
        public string ReferenceURI;
        public VoucherAmount TransactionAmount;
        public TransferResult Transfer;
        public AccountInfo Info;
    }
}
