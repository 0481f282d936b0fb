// Stands in for the wallet of the DORLERIA workspace: the voucher schemes it knows with their units,
// the users whose wallet is installed and each account's history. The accounts (by URI) and the
// transfers (by block key) are Store.Accounts and Store.Transfers.
using System.Collections.Generic;

using Applications.Chat.Data;
using Applications.Chat.Data.Wallet;

namespace DORLERIA.Shell
{
    public partial class Store
    {
        [WorkspaceActions("root")]
        public const string WalletRootActions = "AccountListing";

        public readonly List<VoucherSchemeInfo> Schemes = new List<VoucherSchemeInfo>
        {
            new VoucherSchemeInfo { SchemeURI = "voucher-scheme.example", SchemeRID = "Example vouchers" },
        };
        /// <summary>The units of each scheme by scheme URI; a new account holds the first.</summary>
        public readonly Dictionary<string, List<VoucherUnitDescriptor>> Units = new Dictionary<string, List<VoucherUnitDescriptor>>
        {
            ["voucher-scheme.example"] = new List<VoucherUnitDescriptor> { new VoucherUnitDescriptor { Unit = "CAT", HeaderRID = "Cat coins" } },
        };
        /// <summary>What the scheme credits a new account with.</summary>
        public decimal OpeningBalance = 100;
        /// <summary>UPNs whose wallet is installed.</summary>
        public readonly HashSet<string> Wallets = new HashSet<string>();
        /// <summary>The history lines of each account by account URI, oldest first.</summary>
        public readonly Dictionary<string, List<AccountHistoryRecord>> History = new Dictionary<string, List<AccountHistoryRecord>>();
    }
}
