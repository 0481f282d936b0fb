/*
 * One entry in a voucher account's history, as listed by AccountHistoryCollection. A row carries a
 * sequence number, record type, reference, amount and time, and can also hold the transfer and
 * coin it concerns. Columns tagged Group "header" form one group. The key columns are the
 * sequence, the record type text, the reference text, the amount, the time and the coin status
 * text.
 */
using System;
using System.Collections.Generic;
using Common;


namespace Applications.Chat.Data.Wallet
{
    /// <summary>
    /// Representation of a wallet audit event
    /// </summary>
    public class AccountHistoryRecord
    {
        [ColumnDescriptor(Css = "actions", IsRowCommand = true, ColumnWidth = "20px", RowCommandOrder = -100, Group = "header")] public List<object> Actions;
        [ColumnDescriptor(Classes = "right", IsKey = true, ColumnWidth = "12mm", Group = "header")] public int Sequence;
        [ColumnDescriptor] public string BlockKey;
        [ColumnDescriptor] public bool IsReceive;
        [ColumnDescriptor] public bool IsTransfer;
        [ColumnDescriptor(Group = "header")] public string RecordType;
        [ColumnDescriptor("text-resource", IsKey = true, ColumnWidth = "30mm")] public string RecordTypeRID;          // if present, used in views
        [ColumnDescriptor(IsKey = true)] public string ReferenceText;
        [ColumnDescriptor] public string ReferenceURI;
        /// <summary>
        /// A VoucherAmount pairs the amount text with its unit and is shown through the
        /// amount-right descriptor.
        /// </summary>
        [ColumnDescriptor("amount-right", IsKey = true, ColumnWidth = "25mm")] public VoucherAmount TransactionAmount;
        [ColumnDescriptor("datetime-minutes", IsKey = true, ColumnWidth = "30mm")] public DateTime TransactionTime;
        [ColumnDescriptor] public string VoucherUnit;             // if present, used in views
        // used by UI controls
        [ColumnDescriptor(Hidden = true)] public string AccountURI;
        /// <summary>
        /// Transfer, Coin and CoinDisposition together describe the coin linked to this entry;
        /// CoinStatusRID gives its status as a text resource.
        /// </summary>
        [ColumnDescriptor] public TransferResult Transfer;
        [ColumnDescriptor] public string Coin;
        [ColumnDescriptor] public TransferDisposition CoinDisposition  ;
        [ColumnDescriptor("text-resource", IsKey = true)] public string CoinStatusRID;

    }
}
