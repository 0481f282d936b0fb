/*
 * Outcome of receiving a coin: the target account, amount and reference, the decoded token result,
 * and a list of account descriptions.
 */
using System.Collections.Generic;


namespace Applications.Chat.Data.Wallet
{
    // result of a ReceiveCoin operation.

    public class ReceiveStatus
    {
        public string AccountURI;
        public VoucherAmount TransactionAmount;
        public string TransferText;
        public string ReferenceText;
        public string ReferenceURI;
        public ReceiveDecodeResult DecodeResult;
        public List<AccountInfo> Accounts;
    }
}
