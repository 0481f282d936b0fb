/*
 * Forward report for one transfer: the coin and its kind, the recipient and destination account,
 * the publication identifier, and when it happened. Recipient and Timestamp are its key columns.
 */
using System;
using Applications.Chat.Data.Wallet.Abstract;
using Common;


namespace Applications.Chat.Data.Wallet
{
    // details about a single transfer forward status

    public class WalletTransferReport
        : WalletTransferForwardReport 
    {
        public string Coin;
        [ColumnDescriptor] public string DestinationAccountURI;
        public string Kind;
        [ColumnDescriptor] public string PublicationIdentifier;
        [ColumnDescriptor("contact-view", IsKey = true)] public string Recipient;
        [ColumnDescriptor("datetime-minutes", IsKey = true)] public DateTime Timestamp;
    }
}
