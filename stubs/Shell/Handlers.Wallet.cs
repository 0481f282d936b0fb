// Stands in for the wallet requests of the shell's app "chat": the signed-in
// user's voucher accounts, their balances and history, transfers out of them (a transfer text that
// another account receives once, or that a revert gives back) and their reports.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Security.Cryptography;

using Applications.Chat.Data;
using Applications.Chat.Data.Wallet;
using QUASADEX.Commands.Database.Results;

namespace DORLERIA.Shell
{
    public static partial class Handlers
    {
        #region wallet

        static string WalletOwner(Session s) => s.ActiveUPN ?? throw new ShellRefusal("E5112-01: sign in to use the wallet.");

        static WalletStatusResult WalletStatus(Session s) => new WalletStatusResult
        {
            IsInstalled = s.Store.Wallets.Contains(WalletOwner(s)),
            IsAccountAvailable = s.Store.Accounts.Values.Any(a => a.OwnerUPN == s.ActiveUPN),
        };

        static List<object> WalletActions(string ids) => new List<object> { new ActionCommandIDList { SList = ids } };

        /// <summary>An account of the signed-in user, with the actions it offers.</summary>
        static AccountInfo OwnAccount(Session s, string uri)
        {
            if (uri == null || !s.Store.Accounts.TryGetValue(uri, out var account) || account.OwnerUPN != WalletOwner(s))
                throw new ShellRefusal($"E5112-02: account \"{uri}\" was not found.");
            account.Actions = WalletActions("AccountTransfer AccountReceive");
            return account;
        }

        static decimal AmountOf(VoucherAmount amount, string what) =>
            decimal.TryParse(amount?.AmountText, NumberStyles.Number, CultureInfo.InvariantCulture, out var value) ? value
            : throw new ShellRefusal($"E5112-03: {what} \"{amount?.AmountText}\" is not a number.");

        static VoucherAmount WalletAmount(decimal value, string unit) =>
            new VoucherAmount { AmountText = value.ToString("0.############", CultureInfo.InvariantCulture), Unit = unit };

        static void AddToBalance(AccountInfo account, decimal value) =>
            account.Balance = WalletAmount(AmountOf(account.Balance, "balance") + value, account.VoucherKind);

        /// <summary>Adds a line to the account's history and tells the open views.</summary>
        static void HistoryLine(Session s, AccountInfo account, string type, decimal? value, TransferStatus transfer = null, string reference = null)
        {
            if (!s.Store.History.TryGetValue(account.AccountURI, out var lines))
                s.Store.History[account.AccountURI] = lines = new List<AccountHistoryRecord>();
            lines.Add(new AccountHistoryRecord
            {
                Sequence = lines.Count + 1,
                RecordType = type,
                RecordTypeRID = type,
                IsTransfer = type == "Transfer",
                IsReceive = type == "Received",
                AccountURI = account.AccountURI,
                BlockKey = transfer?.Transfer.BlockKey,
                ReferenceText = reference ?? transfer?.ReferenceText,
                ReferenceURI = transfer?.ReferenceURI,
                TransactionAmount = value == null ? null : WalletAmount(value.Value, account.VoucherKind),
                TransactionTime = DateTime.UtcNow,
            });
            s.Store.Change("/@/accounts");
        }

        [Request("wallet-install")]
        static object WalletInstall(ChatWalletCommand c, Session s)
        {
            s.Store.Wallets.Add(WalletOwner(s));
            return WalletStatus(s);
        }

        [Request("wallet-status")]
        static object WalletStatusRequest(ChatWalletCommand c, Session s) => WalletStatus(s);

        [Request("scheme-listing")]
        static object SchemeListing(ChatWalletCommand c, Session s) => new VoucherSchemeInfoCollection
        {
            Schemes = s.Store.Schemes.Where(x => c.SchemeURI == null || x.SchemeURI == c.SchemeURI).ToList()
        };

        static List<VoucherUnitDescriptor> SchemeUnits(Session s, string scheme) =>
            scheme != null && s.Store.Units.TryGetValue(scheme, out var units) ? units
            : throw new ShellRefusal($"E5112-04: voucher scheme \"{scheme}\" is not known.");

        [Request("voucher-kind-listing")]
        static object VoucherKindListing(ChatWalletCommand c, Session s) => new VoucherUnitCollection { Kinds = SchemeUnits(s, c.SchemeURI) };

        [Request("account-listing")]
        static object AccountListing(ChatWalletCommand c, Session s) => new AccountInfoCollection
        {
            Infos = s.Store.Accounts.Values.Where(a => a.OwnerUPN == WalletOwner(s)).Select(a => OwnAccount(s, a.AccountURI)).ToList()
        };

        /// <summary>
        /// The signed-in user's account of the scheme with the label: the one held (Active), or
        /// one to create (NotExisting).
        /// </summary>
        static AccountInfo AccountNamed(ChatWalletCommand c, Session s)
        {
            if (c.UserName != WalletOwner(s))
                throw new ShellRefusal($"E5112-05: an account of {s.ActiveUPN} cannot be owned by \"{c.UserName}\".");
            if (string.IsNullOrWhiteSpace(c.AccountLabel))
                throw new ShellRefusal("E5112-06: an account needs a label.");
            var units = SchemeUnits(s, c.SchemeURI);
            var uri = "/@/accounts/" + c.UserName + "/" + c.SchemeURI + "/" + Uri.EscapeDataString(c.AccountLabel.Trim());
            return s.Store.Accounts.ContainsKey(uri) ? OwnAccount(s, uri) : new AccountInfo
            {
                AccountURI = uri,
                AccountLabel = c.AccountLabel.Trim(),
                OwnerUPN = c.UserName,
                SchemeURI = c.SchemeURI,
                SchemeHeaderRID = s.Store.Schemes.First(x => x.SchemeURI == c.SchemeURI).SchemeRID,
                VoucherKind = units[0].Unit,
                Balance = WalletAmount(s.Store.OpeningBalance, units[0].Unit),
                Disposition = AccountDisposition.NotExisting,
                DispositionRID = nameof(AccountDisposition.NotExisting),
            };
        }

        [Request("account-open")]
        static object AccountOpen(ChatWalletCommand c, Session s) => AccountNamed(c, s);

        [Request("account-create")]
        static object AccountCreate(ChatWalletCommand c, Session s)
        {
            var account = AccountNamed(c, s);
            if (account.Disposition != AccountDisposition.NotExisting)
                throw new ShellRefusal($"E5112-07: account \"{account.AccountLabel}\" exists already.");
            account.Disposition = AccountDisposition.Active;
            account.DispositionRID = nameof(AccountDisposition.Active);
            s.Store.Accounts[account.AccountURI] = account;
            HistoryLine(s, account, "Opened", s.Store.OpeningBalance);
            return OwnAccount(s, account.AccountURI);
        }

        [Request("account-status")]
        static object AccountStatus(ChatWalletCommand c, Session s) => OwnAccount(s, c.AccountURI);

        /// <summary>
        /// The history page asked for, sorted by the key asked for (TransactionTime, newest first
        /// unless told otherwise, or any other column); each transfer line offers to re-check it,
        /// and to revert it while it is in flight.
        /// </summary>
        [Request("account-history-listing")]
        static object AccountHistoryListing(ChatWalletCommand c, Session s)
        {
            var account = OwnAccount(s, c.AccountURI);
            var p = c.Pagination;
            var key = typeof(AccountHistoryRecord).GetField(p?.SortingKey ?? nameof(AccountHistoryRecord.Sequence)) ?? typeof(AccountHistoryRecord).GetField(nameof(AccountHistoryRecord.Sequence));
            var lines = s.Store.History.TryGetValue(account.AccountURI, out var all) ? all : new List<AccountHistoryRecord>();
            var sorted = lines.OrderBy(r => key.GetValue(r) as IComparable).ThenBy(r => r.Sequence).ToList();
            if (p?.SortDescending == true)
                sorted.Reverse();
            var page = sorted.Skip(p?.Skip ?? 0).Take(p?.Top > 0 ? p.Top : int.MaxValue).ToList();
            foreach (var r in page.Where(r => r.IsTransfer))
            {
                var disposition = s.Store.Transfers[r.BlockKey].Disposition;
                r.CoinStatusRID = disposition.ToString();
                r.Actions = WalletActions(disposition == TransferDisposition.InFlight ? "AccountTransferRedo AccountTransferRevert" : "AccountTransferRedo");
            }
            return new object[]
            {
                new AccountHistoryCollection { Info = account, Records = page, TotalCount = lines.Count },
                new RecordSetPaginationResult { Skip = p?.Skip ?? 0, Top = p?.Top ?? page.Count, Total = lines.Count },
            };
        }

        #endregion
        #region transfers

        /// <summary>
        /// Checks a transfer of a positive amount of the account's unit, no more than its balance.
        /// </summary>
        static decimal TransferAmount(ChatWalletCommand c, AccountInfo account)
        {
            if (string.IsNullOrWhiteSpace(c.TransactionAmount?.AmountText))
                throw new ShellRefusal("E5112-10: a transfer needs an amount.");
            var value = AmountOf(c.TransactionAmount, "amount");
            if (value <= 0)
                throw new ShellRefusal($"E5112-11: the amount {c.TransactionAmount.AmountText} is not positive.");
            if (c.TransactionAmount.Unit != null && c.TransactionAmount.Unit != account.VoucherKind)
                throw new ShellRefusal($"E5112-12: account \"{account.AccountLabel}\" holds {account.VoucherKind}, not {c.TransactionAmount.Unit}.");
            if (value > AmountOf(account.Balance, "balance"))
                throw new ShellRefusal($"E5112-13: the balance of \"{account.AccountLabel}\" is {account.Balance.AmountText} {account.VoucherKind}.");
            return value;
        }

        static TransferStatus TransferOf(Session s, ChatWalletCommand c)
        {
            var account = OwnAccount(s, c.AccountURI);
            if (c.BlockKey == null || !s.Store.Transfers.TryGetValue(c.BlockKey, out var status) || status.Info.AccountURI != account.AccountURI)
                throw new ShellRefusal($"E5112-14: transfer \"{c.BlockKey}\" of account \"{account.AccountLabel}\" was not found.");
            return TransferActions(status);
        }

        static TransferStatus TransferActions(TransferStatus status)
        {
            status.Actions = WalletActions(status.Disposition == TransferDisposition.InFlight ? "CopyToClipboard AccountTransferInquiry AccountTransferRevert" : "AccountTransferInquiry");
            return status;
        }

        static TransferStatus TransferDraft(ChatWalletCommand c, AccountInfo account, decimal value) => new TransferStatus
        {
            AccountLabel = account.AccountLabel,
            SchemeHeaderRID = account.SchemeHeaderRID,
            ReferenceText = c.ReferenceText,
            ReferenceURI = c.ReferenceURI,
            TransactionAmount = WalletAmount(value, account.VoucherKind),
        };

        [Request("voucher-transfer-validate")]
        static object VoucherTransferValidate(ChatWalletCommand c, Session s)
        {
            var account = OwnAccount(s, c.AccountURI);
            return TransferDraft(c, account, TransferAmount(c, account));
        }

        /// <summary>
        /// Takes the amount off the balance; the transfer text names the transfer by its block key
        /// and a secret.
        /// </summary>
        [Request("voucher-transfer-effectuate")]
        static object VoucherTransferEffectuate(ChatWalletCommand c, Session s)
        {
            var account = OwnAccount(s, c.AccountURI);
            var value = TransferAmount(c, account);
            var status = TransferDraft(c, account, value);
            var key = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)).ToLowerInvariant();
            status.Transfer = new TransferResult
            {
                BlockKey = key,
                TransferText = $"{account.SchemeURI}:{status.TransactionAmount.AmountText}{account.VoucherKind}:{key}.{Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant()}",
            };
            status.Disposition = TransferDisposition.InFlight;
            status.Info = account;
            s.Store.Transfers[key] = status;
            AddToBalance(account, -value);
            HistoryLine(s, account, "Transfer", -value, status);
            return TransferActions(status);
        }

        [Request("voucher-transfer-inquire")]
        static object VoucherTransferInquire(ChatWalletCommand c, Session s) => TransferOf(s, c);

        [Request("voucher-transfer-revert")]
        static object VoucherTransferRevert(ChatWalletCommand c, Session s)
        {
            var status = TransferOf(s, c);
            if (status.Disposition != TransferDisposition.InFlight)
                throw new ShellRefusal($"E5112-15: transfer \"{c.BlockKey}\" is {status.Disposition} and cannot be reverted.");
            if (c.TransferText != null && c.TransferText != status.Transfer.TransferText)
                throw new ShellRefusal($"E5112-16: the transfer text does not match transfer \"{c.BlockKey}\".");
            var value = AmountOf(status.TransactionAmount, "amount");
            status.Disposition = TransferDisposition.Reverted;
            AddToBalance(status.Info, value);
            HistoryLine(s, status.Info, "Reverted", value, status);
            return new ReceiveResult { Amount = status.TransactionAmount, Info = OwnAccount(s, c.AccountURI) };
        }

        /// <summary>
        /// Records that the transfer text went out in a message, to its recipients.
        /// </summary>
        [Request("voucher-transfer-send-report")]
        static object VoucherTransferSendReport(ChatWalletCommand c, Session s)
        {
            var status = TransferOf(s, c);
            if (c.PublicationIdentifier == null || !s.Store.Messages.ContainsKey(c.PublicationIdentifier) || string.IsNullOrEmpty(c.Recipient))
                throw new ShellRefusal($"E5112-17: a send report needs a message sent (\"{c.PublicationIdentifier}\") and its recipients.");
            status.Forwards ??= new WalletReportCollection { Reports = new List<WalletTransferReport>() };
            var reports = c.Recipient.Split(';', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(r => new WalletTransferReport
            {
                Kind = "message",
                PublicationIdentifier = c.PublicationIdentifier,
                Recipient = r,
                Timestamp = DateTime.UtcNow,
            }).ToList();
            status.Forwards.Reports.AddRange(reports);
            HistoryLine(s, status.Info, "Sent", null, status, "to " + c.Recipient);
            return new WalletCaptureResult { Capture = reports[0] };
        }

        #endregion
        #region receiving

        /// <summary>
        /// The transfer the text (or the text of the file) names, while it can still be received.
        /// </summary>
        static TransferStatus TransferToReceive(ChatWalletCommand c, Session s)
        {
            var text = c.TransferText;
            if (string.IsNullOrWhiteSpace(text) && c.FileName != null && s.Store.Items.TryGetValue(c.FileName, out var file))
                text = System.Text.Encoding.UTF8.GetString(file.Content);
            if (string.IsNullOrWhiteSpace(text))
                throw new ShellRefusal("E5112-20: there is no transfer text to receive.");
            var status = s.Store.Transfers.Values.FirstOrDefault(t => t.Transfer.TransferText == text.Trim())
                ?? throw new ShellRefusal("E5112-21: the transfer text is not a valid transfer.");
            if (status.Disposition != TransferDisposition.InFlight)
                throw new ShellRefusal($"E5112-22: the transfer is {status.Disposition} and cannot be received.");
            return status;
        }

        [Request("voucher-receive-validate")]
        static object VoucherReceiveValidate(ChatWalletCommand c, Session s)
        {
            var status = TransferToReceive(c, s);
            var accounts = s.Store.Accounts.Values
                .Where(a => a.OwnerUPN == WalletOwner(s) && a.SchemeURI == status.Info.SchemeURI && a.VoucherKind == status.Info.VoucherKind)
                .Select(a => OwnAccount(s, a.AccountURI)).ToList();
            return new ReceiveStatus
            {
                AccountURI = accounts.Any(a => a.AccountURI == c.AccountURI) ? c.AccountURI : accounts.FirstOrDefault()?.AccountURI,
                Accounts = accounts,
                TransferText = status.Transfer.TransferText,
                ReferenceText = status.ReferenceText,
                ReferenceURI = status.ReferenceURI,
                TransactionAmount = status.TransactionAmount,
            };
        }

        /// <summary>
        /// Adds the amount to the account once; the sending account's history notes where it went.
        /// </summary>
        [Request("voucher-receive-effectuate")]
        static object VoucherReceiveEffectuate(ChatWalletCommand c, Session s)
        {
            var status = TransferToReceive(c, s);
            var account = OwnAccount(s, c.AccountURI);
            if (account.SchemeURI != status.Info.SchemeURI || account.VoucherKind != status.Info.VoucherKind)
                throw new ShellRefusal($"E5112-23: account \"{account.AccountLabel}\" does not hold {status.Info.VoucherKind} of {status.Info.SchemeURI}.");
            var value = AmountOf(status.TransactionAmount, "amount");
            status.Disposition = TransferDisposition.Received;
            AddToBalance(account, value);
            HistoryLine(s, account, "Received", value, status);
            HistoryLine(s, status.Info, "Receipt", null, status, "by " + account.OwnerUPN);
            return new ReceiveResult { Amount = status.TransactionAmount, Info = account };
        }

        #endregion
    }
}
